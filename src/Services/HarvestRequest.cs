namespace Rendania.Services
{
    // The resources the player marks for harvest, or unmarks when cancelling
    public class HarvestRequest
    {
        public string goodName;
        public bool isCancel;
    }
}
