// Stand-in for the ads service: an ad is ready and watched to the end unless a test says otherwise (Engine.AdReady, Engine.AdResult).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady() => Engine.AdReady;

        public static void Show(string placementId) => Engine.Print("ads: showing " + placementId);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Engine.Print("ads: showing " + placementId + ", " + Engine.AdResult);
            showOptions?.resultCallback?.Invoke(Engine.AdResult);
        }
    }
}
