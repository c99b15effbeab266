/*
 * Applies the Debt effect twice to create two wood payments and turns the second one's auto
 * payment off. It then checks that both are due after 59 seconds and that none remain by 64
 * seconds.
 */
using System.Linq;
using Rendania.Model;
using Rendania.Model.Effects.Payment;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class PaymentsTests
    {
        [Fact]
        public void PaymentsDueNextSeasonArePaidOrPenalized() // J14
        {
            TestHost.Start();
            var payments = Serviceable.StateService.Effects.payments;
            var debt = Serviceable.Settings.GetEffect( "Debt" );
            debt.Apply();
            debt.Apply();
            // Each Debt payment asks for 10 wood.
            Assert.Equal( new Good( "Wood", 10 ), payments[0].payment );
            payments[1].autoPaymentType = AutoPaymentType.Off;

            EngineLoop.Run( 59, 1f );
            Assert.Equal( 2, payments.Count );
            EngineLoop.Run( 5, 1f );
            // Both payments are gone by 64 seconds, 20 wood remain stored, pause is blocked and 2
            // payments were counted.
            Assert.Empty( payments );
            Assert.Equal( 20, Serviceable.StorageService.GetAmount( "Wood" ) );
            Assert.True( Serviceable.EffectsService.IsPauseBlocked() );
            Assert.Equal( 2, Serviceable.StateService.Stats.paymentsAdded );
        }
    }
}
