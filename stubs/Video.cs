// Stand-in for the engine's video player: it keeps its clip, frame and state and shows nothing.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public VideoClip(string name = "VideoClip") => this.name = name;
    }

    public class VideoPlayer : Behaviour
    {
        int preparedAt = -1;
        VideoClip _clip;
        public string url;
        public long frame;
        public bool isPlaying { get; private set; }
        public VideoClip clip { get => _clip; set { _clip = value; preparedAt = -1; isPlaying = false; } }

        /// Prepared on the next frame.
        public void Prepare() => preparedAt = Time.frameCount;
        public bool isPrepared => preparedAt >= 0 && Time.frameCount > preparedAt;
        public void Play() => isPlaying = true;
    }
}
