/*
 * Runs a fresh game through the altar: spawning a villager must raise reputation until the altar
 * offers a pick, and buying the first configured gift must close that pick, leave stone in storage
 * and spend meta tokens.
 */
using Rendania.Model;
using Rendania.Services;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class AltarTests
    {
        [Fact]
        public void ReputationFromResolveOffersAnAltarPickThatMetaCurrencyBuys() // J15
        {
            TestHost.Start();
            Serviceable.MetaEconomyService.Add( new MetaCurrency( "Tokens", 15 ) );
            var altar = (AltarService)Serviceable.GameServices.AltarService;
            var gift = Serviceable.Settings.altarEffects[0];
            // No pick exists before the villager spawns, so the later true result shows that the
            // spawn caused the offer.
            Assert.False( altar.HasActivePick() );

            Serviceable.VillagersService.SpawnNewVillager( Serviceable.Settings.GetRace( "Human" ) );
            Assert.True( EngineLoop.RunUntil( altar.HasActivePick, 100, 1f ) );
            Assert.True( altar.CanBuy( gift ) );
            altar.Pick( gift );

            Assert.False( altar.HasActivePick() );
            Assert.Equal( 10, Serviceable.StorageService.GetAmount( "Stone" ) );
            // Fifteen tokens were added at the start and five remain, so this gift cost ten.
            Assert.Equal( 5, Serviceable.MetaEconomyService.GetAmount( "Tokens" ) );
        }
    }
}
