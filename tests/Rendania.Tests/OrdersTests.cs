using Rendania.Model.Orders;
using Xunit;

namespace Rendania.Tests
{
    public class OrdersTests
    {
        // J22
        [Fact]
        public void AnObjectiveReportsProgressUntilItsLogicIsMet()
        {
            TestHost.Start();
            var logic = (TraderAssaultLogic)Serviceable.Settings.GetOrder( "Assaults" ).logicsSets[0].logics[0];
            var state = new ObjectiveState();
            logic.InitState( state );

            logic.OnTraderAssaulted( state );
            Assert.False( logic.IsCompleted( state ) );
            Assert.Equal( "<color=#D9493F>1</color>/2", logic.GetAmountText( state ) );

            logic.OnTraderAssaulted( state );
            Assert.True( logic.IsCompleted( state ) );
            Assert.StartsWith( "<color=#7FBF3F>2</color>/2 ", logic.GetObjectiveText( state ) );
        }
    }
}
