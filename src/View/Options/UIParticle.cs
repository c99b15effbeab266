using UnityEngine;

namespace Rendania.View.Options
{
    // A particle effect shown on the UI
    public class UIParticle : MonoBehaviour
    {
        [SerializeField] ParticleSystem particle;

        public void Play() => particle.Play();

        public void Restart()
        {
            particle.Clear();
            particle.Play();
        }
    }
}
