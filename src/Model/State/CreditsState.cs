/*
 * Flags that record which credits sequences were already shown.
 */
using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class CreditsState
    {
        public bool sealCreditsShown;
        public bool lastSealCreditsShown;
        public bool ironmanCreditsShown;
    }
}
