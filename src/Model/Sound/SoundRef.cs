using System;

namespace Rendania.Model.Sound
{
    // A set of sounds played in turn, one each time
    [Serializable]
    public class SoundRef
    {
        public SoundModel[] sounds;

        int next;

        /// <summary>
        /// None when the set is empty.
        /// </summary>
        public SoundModel GetNext() => sounds == null || sounds.Length == 0 ? null : sounds[ next++ % sounds.Length ];
    }
}
