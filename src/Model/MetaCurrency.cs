/*
 * A value-type pair of a meta currency's name and amount, copied on assignment.
 */
using System;

namespace Rendania.Model
{
    [Serializable]
    public struct MetaCurrency
    {
        public string name;
        public int amount;

        public MetaCurrency( string name, int amount )
        {
            this.name = name;
            this.amount = amount;
        }
    }
}
