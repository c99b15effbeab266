using Rendania.Model;
using Rendania.Services;
using Xunit;

namespace Rendania.Tests
{
    public class AltarTests
    {
        [Fact]
        public void ReputationOffersAnAltarPickThatMetaCurrencyBuys() // J15
        {
            TestHost.Start();
            Serviceable.MetaEconomyService.Add( new MetaCurrency( "Tokens", 15 ) );
            var altar = (AltarService)Serviceable.GameServices.AltarService;
            var gift = Serviceable.Settings.altarEffects[0];
            Assert.False( altar.HasActivePick() );

            Serviceable.ReputationService.AddReputation( ReputationChangeSource.Resolve, 1f );
            Assert.True( altar.HasActivePick() );
            Assert.True( altar.CanBuy( gift ) );
            altar.Pick( gift );

            Assert.False( altar.HasActivePick() );
            Assert.Equal( 10, Serviceable.StorageService.GetAmount( "Stone" ) );
            Assert.Equal( 5, Serviceable.MetaEconomyService.GetAmount( "Tokens" ) );
        }
    }
}
