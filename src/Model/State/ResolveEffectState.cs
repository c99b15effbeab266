/*
 * Resolve multiplies baseResolve by stacks, which start at 1: a base of 2 with 3 stacks gives 6.
 */
using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class ResolveEffectState
    {
        public int baseResolve;
        public int stacks = 1;

        public int Resolve => baseResolve * stacks;
    }
}
