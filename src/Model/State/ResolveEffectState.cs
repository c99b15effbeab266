using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class ResolveEffectState
    {
        public int baseResolve;
    }
}
