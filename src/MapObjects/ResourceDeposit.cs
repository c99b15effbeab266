namespace Rendania.MapObjects
{
    // A deposit of goods on the map, mined charge by charge
    public class ResourceDeposit : GameMB
    {
    }
}
