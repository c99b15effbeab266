/*
 * Asset for a forest relic: its danger, the goods to deliver, its work time, its rewards and its
 * workers' animation flag.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Relic")]
  public class RelicModel : BuildingModel
  {
    public bool isGladeEvent;
    public DangerLevel dangerLevel;
    public LabelModel label;
    /// <summary>
    /// A relic asks only for the first good of each set.
    /// </summary>
    public GoodsSet[] requiredGoods;
    public float workTime;
    public GoodRef[] rewards;
    public string workersAnimFlag = "Work";

    public bool IsDangerous => dangerLevel != DangerLevel.None;
  }
}
