// Stand-in for the post-processing package: a profile whose vignette settings are kept and read back; nothing is drawn.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : Behaviour
    {
        public PostProcessingProfile profile;
    }

    public class PostProcessingProfile : Object
    {
        public VignetteModel vignette = new VignetteModel();
    }

    public class VignetteModel
    {
        public Settings settings { get; set; }

        public struct Settings
        {
            public Color color;
            public float intensity, smoothness;
            public bool rounded;
        }
    }
}
