// Stand-in for the engine's PlayableDirector (UnityEngine.Playables): keeps its play state; the timeline
// itself does nothing.
namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public PlayState state { get; private set; }

        public void Play() => state = PlayState.Playing;
    }

    public enum PlayState
    {
        Paused,
        Playing
    }
}
