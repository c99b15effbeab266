// Stand-in for the engine's PlayableDirector (UnityEngine.Playables): the timeline itself does nothing.
namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public void Play() { }
    }
}
