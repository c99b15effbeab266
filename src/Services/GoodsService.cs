using System.Linq;
using Rendania.Model;

namespace Rendania.Services
{
    public interface IGoodsService : IService
    {
        Good GetAnyPermitedFood( RaceModel race, int amount );
        int CountStoredFood();
        GoodModel[] Fuels { get; }
    }

    // The goods of the settlement as the villagers need them
    public class GoodsService : GameService, IGoodsService
    {
        protected override IService[] GetDependencies() => new IService[] { StorageService };

        /// <summary>
        /// An eatable good that the main storage holds enough of; none when there is none.
        /// </summary>
        public Good GetAnyPermitedFood( RaceModel race, int amount )
        {
            var food = Settings.Goods.FirstOrDefault( g => g.eatable && StorageService.GetAmount( g.Name ) >= amount );
            return food == null ? Good.None : new Good( food.Name, amount );
        }

        /// <summary>
        /// The goods that the hearths can burn.
        /// </summary>
        public GoodModel[] Fuels => Settings.Goods.Where( g => g.canBeBurned ).ToArray();

        public int CountStoredFood() => Settings.Goods.Where( g => g.eatable ).Sum( g => StorageService.GetAmount( g.Name ) );
    }
}
