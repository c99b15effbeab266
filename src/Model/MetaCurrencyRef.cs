/*
 * Turns a currency asset and amount into a MetaCurrency; ToCurrencyAbs drops the sign, so -5 gives
 * 5.
 */
using System;

namespace Rendania.Model
{
    [Serializable]
    public class MetaCurrencyRef
    {
        public MetaCurrencyModel currency;
        public int amount;

        public MetaCurrency ToCurrency() => new MetaCurrency( currency.Name, amount );

        public MetaCurrency ToCurrencyAbs() => new MetaCurrency( currency.Name, Math.Abs( amount ) );
    }
}
