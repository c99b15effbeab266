using System;

namespace Rendania.Model.Sound
{
    // The sound effects that the game plays on its own events
    [Serializable]
    public class SoundsConfig
    {
        public SoundModel FlamethrowerLoop;
        public SoundModel GoodStored;

        /// <summary>
        /// Every good makes the same sound when it is stored.
        /// </summary>
        public SoundModel GetStoringSoundFor( Good good ) => GoodStored;
    }
}
