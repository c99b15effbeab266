/*
 * Counts a building's cysts in its state, beside the ids of the actors holding a lock on one. The
 * cysts free to burn are the count less the locks, so 3 cysts with 2 locks leave 1. Spawning and
 * burning a cyst both announce themselves on the blackboard.
 */
using Rendania.Characters;
using Rendania.MapObjects;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Buildings
{
  /// <summary>
  /// The blight cysts grown on a building; a blight fighter locks one, burns it, and it is gone
  /// </summary>
  public class BuildingBlight : Serviceable
  {
    public Building Owner { get; }
    public int Id => Owner.Id;

    BuildingState State => Owner.BuildingState;

    public BuildingBlight(Building owner) => Owner = owner;

    public int GetActiveCysts() => State.cysts;

    public int GetFreeToBurnCysts() => State.cysts - State.cystsLocks.Count;

    public void SpawnCyst()
    {
      State.cysts++;
      GameBlackboardService.OnBlightCystSpawned.OnNext();
    }

    public void LockCystFor(Actor actor)
    {
      // Each actor holds at most one lock, so locking twice still counts once.
      if (!State.cystsLocks.Contains(actor.Id))
        State.cystsLocks.Add(actor.Id);
    }

    public void ReleaseCystFor(Actor actor) => State.cystsLocks.Remove(actor.Id);

    public void CystBurned(Actor actor)
    {
      State.cystsLocks.Remove(actor.Id);
      State.cysts--;
      GameBlackboardService.OnBlightCystBurned.OnNext();
      GameBlackboardService.OnBlightCystRemoved.OnNext();
    }

    public Pose GetAnimHookToBurn(Actor actor) => Owner.GetHookFor(AnimHookType.Construction);
  }
}
