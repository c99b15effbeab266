using System.Collections.Generic;
using Rendania.Model;

namespace Rendania.Services
{
    public interface IMetaEconomyService : IService
    {
        void Add( MetaCurrency currency );
        void Remove( MetaCurrency currency );
        bool Have( MetaCurrency currency );
    }

    // Keeps the meta currencies of the meta state
    public class MetaEconomyService : MetaService, IMetaEconomyService
    {
        Dictionary<string, int> Currencies => MetaStateService.Economy.currencies;

        public void Add( MetaCurrency currency ) => Currencies[currency.name] = GetAmount( currency.name ) + currency.amount;

        public void Remove( MetaCurrency currency ) => Currencies[currency.name] = GetAmount( currency.name ) - currency.amount;

        public bool Have( MetaCurrency currency ) => GetAmount( currency.name ) >= currency.amount;

        int GetAmount( string name ) => Currencies.TryGetValue( name, out var amount ) ? amount : 0;
    }
}
