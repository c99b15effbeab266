using UnityEngine;

namespace Rendania.Model.Sound
{
    // A sound effect of the game
    public class SoundModel : SO
    {
        public AudioClip clip;
    }
}
