using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.MapObjects
{
    /// <summary>
    /// A deposit of goods on the map, mined charge by charge
    /// </summary>
    public class ResourceDeposit : GameMB
    {
        public ResourceDepositModel Model { get; private set; }
        public ResourceDepositState State { get; private set; }

        public void SetUp(ResourceDepositModel model, ResourceDepositState state)
        {
            Model = model;
            State = state;
        }
    }
}
