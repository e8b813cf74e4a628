// Stand-in for UnityEngine.Video: a player that is prepared on a later frame when its url names an
// existing file, and counts frames while it plays. No picture or sound is decoded.
namespace UnityEngine.Video
{
    public enum VideoSource { Url }

    public enum VideoRenderMode { RenderTexture }

    public enum VideoAudioOutputMode { AudioSource }

    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler prepareCompleted;

        private bool preparing;
        private bool prepared;
        private bool playing;

        public string url { get; set; } = "";
        public VideoSource source { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool waitForFirstFrame { get; set; } = true;
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public ushort controlledAudioTrackCount { get; set; }

        /// <summary>The frame shown: counts up one a frame while playing.</summary>
        public long frame { get; set; }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }
        public bool IsAudioTrackEnabled(ushort trackIndex) => true;

        /// <summary>prepareCompleted fires on a later frame, if the url names an existing file.</summary>
        public void Prepare()
        {
            if (!prepared) preparing = true;
        }

        /// <summary>Plays once prepared, preparing first when needed.</summary>
        public void Play()
        {
            playing = true;
            Prepare();
        }

        public void Stop()
        {
            playing = false;
            frame = 0;
        }

        private void Update()
        {
            if (preparing)
            {
                preparing = false;
                if (!System.IO.File.Exists(UnityStandIn.WebHosts.FilePath(url ?? "")))
                {
                    Debug.LogError("VideoPlayer cannot open " + url);
                    return;
                }
                prepared = true;
                prepareCompleted?.Invoke(this);
                return;
            }
            if (playing && prepared) frame++;
        }
    }
}
