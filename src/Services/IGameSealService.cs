/*
 * Contract asking whether the biome is sealed and which world seal applies.
 */
using Rendania.Model;

namespace Rendania.Services
{
    public interface IGameSealService : IService
    {
        bool IsSealedBiome();
        WorldSealModel GetCurrentWorldSeal();
    }
}
