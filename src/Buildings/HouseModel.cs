using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/House")]
  public class HouseModel : BuildingModel
  {
    public int housingPlaces;
    public int level;

    /// <summary>
    /// The races that may live in it; any race where none are named.
    /// </summary>
    public RaceModel[] housingRaces;
  }
}
