// Stand-in for the engine's rendering, animation and audio components (Canvas, Light, MeshRenderer,
// SpriteRenderer, Animator, ParticleSystem, AudioSource): they keep their values; nothing is drawn or heard.
// An animator's trigger stays set, as a bool parameter, since no state machine consumes it.
using System.Collections.Immutable;

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public float shadowStrength { get; set; } = 1f;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Vector2 size { get; set; }
    }

    public class Animator : Behaviour
    {
        ImmutableDictionary<string, bool> bools = ImmutableDictionary<string, bool>.Empty;

        public void SetTrigger( string name ) => SetBool( name, true );
        public void SetBool( string name, bool value ) => bools = bools.SetItem( name, value );
        public bool GetBool( string name ) => bools.GetValueOrDefault( name );
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        // Removes the particles alive, which the stand-in has none of.
        public void Clear() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        // Nothing is heard.
        public void PlayOneShot( AudioClip oneShot ) { }

        // As in the engine, a source without a clip plays nothing.
        public void Play() => isPlaying = clip != null;

        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }
}
