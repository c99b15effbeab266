namespace Rendania.Services
{
    public interface IConditionsService : IService
    {
        bool IsCustomGame();
        bool IsBlightActive();
        float GetBlightFootprintRate();
        float GetBlightCoruptionRate();
    }

    // The rules the game was started with: custom or not, and how hard the blight is
    public class ConditionsService : GameService, IConditionsService
    {
        protected override IService[] GetDependencies() => new IService[] { StateService, BiomeService };

        public bool IsCustomGame() => StateService.Conditions.isCustomGame;

        public bool IsBlightActive() => GetBlightFootprintRate() > 0f;

        public float GetBlightFootprintRate() => BiomeService.Difficulty.blightFootprintRate;

        public float GetBlightCoruptionRate() => BiomeService.Difficulty.blightCorruptionRate;
    }
}
