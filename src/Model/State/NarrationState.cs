using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class NarrationState
    {
        /// <summary>
        /// The picked narration hand, an index into a text's pronoun pair; -1 until picked.
        /// </summary>
        public int handType = -1;
    }
}
