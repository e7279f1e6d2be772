// Stand-in for the native share plug-in: prints what would go to the share sheet.
using System.IO;
using UnityEngine;

public class NativeShare
{
    public static void Share(string body, string filePath = null, string url = null, string subject = "", string mimeType = "text/html", bool chooser = false, string chooserText = "Select sharing app")
    {
        if (!string.IsNullOrEmpty(filePath) && !File.Exists(filePath))
            throw new FileNotFoundException("share: no such file", filePath);
        Engine.Print("share: \"" + body + "\"" + (string.IsNullOrEmpty(filePath) ? "" : " with " + filePath + " (" + new FileInfo(filePath).Length + " bytes)"));
    }
}
