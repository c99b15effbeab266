// Stand-in for the engine's UnityEngine.Video: a player keeps its clip and whether it plays; without a
// clip it does not start, as in the engine. Nothing is shown.
namespace UnityEngine.Video
{
    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }
}
