/*
 * Scores how poorly an idle villager suits work at a building; VillagersService sorts ascending,
 * so a lower score is preferred. The score adds a break factor from 0 to 5, driven by need phase
 * and break progress, to a distance factor from 0 to 3 in steps of 10 units. Example: with a phase
 * other than GoingToProvider or Consuming, progress 0.6 and distance 15 give 2 + 1 = 3.
 */
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using UnityEngine;

namespace Rendania.Services {
  public class WorkersPriorityCalculator : Serviceable {

    public int GetFreeWorkersSortingOrder(Villager v, ProductionBuilding building) {
      return GetBreakFactor(v) + GetDistanceFactor(GetDistanceTo(v, building));
    }

    private int GetBreakFactor(Villager v) {
      float toBreak = TimeToBreakProgress(v);

      if (v.state.needPhase == VillagerNeedsBrain.NeedPhase.GoingToProvider)
        return 5;

      if (toBreak > 0.8f)
        return 4;

      if (v.state.needPhase == VillagerNeedsBrain.NeedPhase.Consuming)
        return 3;

      if (toBreak > 0.5f)
        return 2;

      if (toBreak > 0.25f)
        return 1;

      return 0;
    }

    /// <summary>
    /// The window starts one break time after the last fulfillment and lasts one break time, so
    /// progress is 0 at its start and 1 at its end.
    /// </summary>
    private float TimeToBreakProgress(Villager v) {
      float needsFulfilled = v.state.lastNeedsFulfillment + Serviceable.EffectsService.GetVillagerBreakTime(v);
      float breakEnds = needsFulfilled + Serviceable.EffectsService.GetVillagerBreakTime(v);
      return (Serviceable.GameTime - needsFulfilled) / (breakEnds - needsFulfilled);
    }

    private int GetDistanceFactor(float distance) {
      if (distance > 30f)
        return 3;

      if (distance > 20f)
        return 2;

      if (distance > 10f)
        return 1;

      return 0;
    }

    private float GetDistanceTo(Villager villager, ProductionBuilding building)
      => Vector3.Distance(villager.Position, building.Entrance);

  }
}
