/*
 * Keeps the meta currencies by name in the meta state's dictionary, with a missing name counting
 * as zero. It also turns goods won in a game into meta currency gain at the difficulty's rate.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;

namespace Rendania.Services
{
    public interface IMetaEconomyService : IService
    {
        void Add( MetaCurrency currency );
        void Remove( MetaCurrency currency );
        bool Have( MetaCurrency currency );
        int GetAmount( string name );
        bool IsMetaCurrency( GoodModel good );
        int GetGainFor( GoodRef good, DifficultyModel difficulty );
        int GetGainFor( Good good, DifficultyModel difficulty );
    }

    // Keeps the meta currencies of the meta state
    public class MetaEconomyService : MetaService, IMetaEconomyService
    {
        Dictionary<string, int> Currencies => MetaStateService.Economy.currencies;

        /// <summary>
        /// A name not yet held starts from zero, so the first Add creates the entry.
        /// </summary>
        public void Add( MetaCurrency currency ) => Currencies[currency.name] = GetAmount( currency.name ) + currency.amount;

        /// <summary>
        /// Subtracts without a floor, so removing more than is held leaves a negative amount.
        /// </summary>
        public void Remove( MetaCurrency currency ) => Currencies[currency.name] = GetAmount( currency.name ) - currency.amount;

        public bool Have( MetaCurrency currency ) => GetAmount( currency.name ) >= currency.amount;

        public int GetAmount( string name ) => Currencies.TryGetValue( name, out var amount ) ? amount : 0;

        public bool IsMetaCurrency( GoodModel good ) => Settings.metaCurrencies.Any( c => c.good == good );

        /// <summary>
        /// Harder games give more of the meta currencies.
        /// </summary>
        public int GetGainFor( GoodRef good, DifficultyModel difficulty ) => ( good.amount * difficulty.metaCurrenciesGainRate ).RoundToIntMath();

        /// <summary>
        /// Same rule for a Good: e.g. 10 of a good at a 1.5 rate gives 15, with rounding done by
        /// RoundToIntMath.
        /// </summary>
        public int GetGainFor( Good good, DifficultyModel difficulty ) => ( good.amount * difficulty.metaCurrenciesGainRate ).RoundToIntMath();
    }
}
