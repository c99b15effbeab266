using System;

namespace Rendania.Buildings
{
    // A place in a building for one villager to work at
    [Serializable]
    public class WorkplaceModel
    {
    }
}
