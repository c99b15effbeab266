using System;

namespace Rendania.Model.Sound
{
    // One of a few sounds for the same event, a different one each time
    [Serializable]
    public class SoundRef
    {
        public SoundModel[] sounds;

        public SoundModel GetNext() => sounds.RandomElement();
    }
}
