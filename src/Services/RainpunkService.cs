using Rendania.Buildings;

namespace Rendania.Services
{
    public interface IRainpunkService : IService
    {
        bool AreTanksFull( WaterModel water );
    }

    // The rain water the settlement keeps in its tanks
    public class RainpunkService : GameService, IRainpunkService
    {
        protected override IService[] GetDependencies() => new IService[] { StateService, StorageService };

        /// <summary>
        /// Each water has tanks of the same size, which effects make bigger.
        /// </summary>
        public bool AreTanksFull( WaterModel water ) =>
            StorageService.GetAmount( water.good.Name ) >= Settings.rainpunkConfig.tanksCapacity + StateService.Effects.bonusWaterTanksCapacity;
    }
}
