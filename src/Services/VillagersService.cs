/*
 * Keeps in-memory registries of villagers by id, by race and by profession, and reports changes
 * through observables and blackboard events. Registering adds a villager to all three indexes and
 * unregistering removes it from them. Profession changes move a villager between profession lists
 * before starting the villager's own asynchronous switch. Spawning instantiates a race prefab,
 * fills in its race and gender state, sets it up and applies global perks. Idle workers for a
 * building are picked by the lowest WorkersPriorityCalculator score, and race lists are created at
 * load, so every race a villager uses must appear in settings.
 */
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model;
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using UniRx;

namespace Rendania.Services {
  public class VillagersService : GameService, IVillagersService {
    private readonly Subject<Unit> villagersChangedSubject = new Subject<Unit>();
    private readonly Subject<Villager> newVillagerSubject = new Subject<Villager>();
    private readonly Subject<Villager> villagerRemovedSubject = new Subject<Villager>();
    
    private readonly WorkersPriorityCalculator workersPriorityCalculator = new WorkersPriorityCalculator();

    public int VillagerCount => Villagers.Count;
    private string DefaultProfession => Serviceable.Settings.DefaultProfession.Name;

    /// <summary>
    /// Profession lists are created lazily by AddToProfession and never removed, so they may be
    /// empty.
    /// </summary>
    public Dictionary<string, List<Villager>> Professions { get; private set; } = new Dictionary<string, List<Villager>>();
    public Dictionary<int, Villager> Villagers { get; private set; } = new Dictionary<int, Villager>();
    public Dictionary<string, List<Villager>> Races { get; private set; } = new Dictionary<string, List<Villager>>();
    public IObservable<Unit> OnVillagersChanged => villagersChangedSubject;
    public IObservable<Villager> OnNewVillager => newVillagerSubject;
    public IObservable<Villager> OnVillagerRemoved => villagerRemovedSubject;

    /// <summary>
    /// Race lists must exist before any Register call, because RegisterRace and the race queries
    /// index Races directly and throw for an unknown race.
    /// </summary>
    protected override UniTask OnLoading() {
      foreach (RaceModel race in Serviceable.Settings.Races) {
        Races[race.Name] = new List<Villager>();
      }
      return UniTask.CompletedTask;
    }

    /// <summary>
    /// Expects an idle villager, which is checked only when assertions are on. A reserved workplace
    /// aborts before any list changes. Otherwise the lists are updated synchronously and the
    /// villager's ChangeProfession runs without being awaited.
    /// </summary>
    public void SetProfession(Villager villager, string profession, ProductionBuilding building, int workplace, bool manual = true) {
      if(DebugModes.Assertions)
        Assert.IsTrue(villager.Profession == DefaultProfession);
      if (building != null && building.IsWorkplaceReserved(workplace)) {
        Log.Info($"[Work] {villager} won't start working in {building} on as workplace {workplace} is already reserved!");
        return;
      }

      // Removing before adding keeps the villager in a single profession list and pairs each
      // WorkerUnassigned with a WorkerAssigned.
      RemoveFromProfession(villager, villager.Profession);
      AddToProfession(villager, profession);
      villager.ChangeProfession(profession, building, workplace, manual).Forget();
    }

    public void ReleaseFromProfession(Villager villager, bool manual = true) {
      if(DebugModes.Assertions)
        Assert.IsFalse(villager.Profession == DefaultProfession);

      RemoveFromProfession(villager, villager.Profession);
      AddToProfession(villager, DefaultProfession);
      villager.ChangeProfession(DefaultProfession, building: null, workplace: -1, manual).Forget();
    }

    public int GetProfessionCount(string profession) {
      if (!Professions.ContainsKey(profession)) return 0;
      return Professions[profession].Count;
    }

    /// <summary>
    /// Filters the profession list by race, so the result never exceeds
    /// GetProfessionCount(profession).
    /// </summary>
    public int GetProfessionCount(string race, string profession) {
      if (!Professions.ContainsKey(profession) || Professions[profession].Count == 0) return 0;
      return Professions[profession].Count(v => v.Race == race);
    }

    public Villager GetVillager(int id) {
      if(DebugModes.Assertions)
        Assert.IsTrue(Villagers.ContainsKey(id), $"Can't find villager of id {id}");
      return Villagers[id];
    }

    /// <summary>
    /// Ids must be unique, since Dictionary.Add throws on a duplicate. Only the changed stream
    /// fires here; OnNewVillager is raised by SpawnVillagerAt.
    /// </summary>
    public void Register(Villager villager) {
      if(DebugModes.Assertions)
        Assert.IsFalse(Villagers.ContainsKey(villager.Id));
      
      Villagers.Add(villager.Id, villager);
      RegisterRace(villager);
      AddToProfession(villager, villager.Profession);
      villagersChangedSubject.OnNext(Unit.Default);
    }

    private void RegisterRace(Villager villager) {
      if(DebugModes.Assertions)
        Assert.IsFalse(Races[villager.Race].Contains(villager));
      Races[villager.Race].Add(villager);
    }

    /// <summary>
    /// OnVillagerRemoved fires before OnVillagersChanged, and by then the villager is already gone
    /// from all three indexes.
    /// </summary>
    public void Unregister(Villager villager) {
      if(DebugModes.Assertions)
        Assert.IsTrue(Villagers.ContainsKey(villager.Id));

      Villagers.Remove(villager.Id);
      UnregisterRace(villager);
      RemoveFromProfession(villager, villager.Profession);

      villagerRemovedSubject.OnNext(villager);
      villagersChangedSubject.OnNext(Unit.Default);
    }

    private void UnregisterRace(Villager villager) {
      if(DebugModes.Assertions)
        Assert.IsTrue(Races[villager.Race].Contains(villager));
      Races[villager.Race].Remove(villager);
    }

    /// <summary>
    /// WorkerAssigned fires on every add, including Register and returns to the default profession.
    /// </summary>
    private void AddToProfession(Villager villager, string profession) {
      if (!Professions.ContainsKey(profession)) {
        Professions.Add(profession, new List<Villager>());
      }

      Professions[profession].Add(villager);
      Serviceable.GameBlackboardService.WorkerAssigned.OnNext(Serviceable.Settings.GetProfessionModel(profession));
    }

    /// <summary>
    /// Indexes the list directly, so the profession must already have one; WorkerUnassigned fires
    /// only if the villager was actually in it.
    /// </summary>
    private void RemoveFromProfession(Villager villager, string profession) {
      if (Professions[profession].Remove(villager)) {
        Serviceable.GameBlackboardService.WorkerUnassigned.OnNext(Serviceable.Settings.GetProfessionModel(profession));
      }
    }

    public int GetDefaultProfessionAmount() {
      if (!Professions.ContainsKey(DefaultProfession)) return 0;
      return Professions[DefaultProfession].Count;
    }

    public int GetRaceAmount(string race) => Races[race].Count;

    /// <summary>
    /// Unlike the parameterless overload, skips villagers still in a workplace transition, matching
    /// the filter used when a worker is picked.
    /// </summary>
    public int GetDefaultProfessionAmount(string race) =>
      Races[race].Count(v => v.Profession == DefaultProfession && !v.state.inWorkplaceTransition);


    public int GetHomelessAmount() => Villagers.Values.Count(v => !v.HaveHouse());

    public int GetHomelessAmount(string race) => Races[race].Count(v => !v.HaveHouse());


    /// <summary>
    /// Lower scores win because OrderBy sorts ascending, and ties keep the race-list order because
    /// OrderBy is stable. Returns null when nobody qualifies; the assertion reports this only when
    /// enabled.
    /// </summary>
    public Villager GetDefaultProfessionVillager(string race, ProductionBuilding building) {
      Villager villager = Races[race].Where(v => v.Profession == DefaultProfession && !v.state.inWorkplaceTransition)
                                     .OrderBy(v => workersPriorityCalculator.GetFreeWorkersSortingOrder(v, building))
                                     .FirstOrDefault();
      if(DebugModes.Assertions)
        Assert.IsNotNull(villager, "Can't find any " + DefaultProfession + " from race " + race + "!");
      return villager;
    }

    /// <summary>
    /// Uses the resting hook of the first hearth; First throws if there is no hearth.
    /// </summary>
    public Villager SpawnNewVillager(RaceModel race) {
      Pose spot = Serviceable.BuildingsService.Hearths.Values
        .First()
        .GetHookFor(MapObjects.AnimHookType.Resting);
      return SpawnNewVillager(race, spot.position, spot.rotation);
    }

    public Villager SpawnNewVillager(RaceModel race, Vector3 position, Quaternion rotation) =>
      SpawnVillagerAt(race, position, rotation);

    /// <summary>
    /// Race and gender are written into state before SetUp runs, and perks and the OnNewVillager
    /// event follow setup.
    /// </summary>
    private Villager SpawnVillagerAt(RaceModel race, Vector3 position, Quaternion rotation) {
      bool male = RNG.Bool();
      Villager instance = GameObject.Instantiate(race.GetPrefabFor(male));
      instance.transform.position = position;
      instance.transform.rotation = rotation;
      instance.state.race = race.Name;
      instance.state.isMale = male;

      instance.SetUp();
      ApplyInitialEffects(instance);
      newVillagerSubject.OnNext(instance);

      return instance;
    }

    private void ApplyInitialEffects(Villager newVillager) {
      foreach (string perkName in Serviceable.StateService.Effects.villagersGlobalPerks) {
        newVillager.ApplyOtherPerk(Serviceable.Settings.GetVillagerPerk(perkName));
      }
    }

    /// <summary>
    /// Takes the first amount entries of a list built with ToList and passed through Shuffle, so
    /// the dictionary is not enumerated while villagers die. Amount must not exceed the number
    /// alive, which only the assertion checks.
    /// </summary>
    public void KillVillagers(int amount, VillagerLossType type, string reasonKey) {
      if(DebugModes.Assertions)
        Assert.IsTrue(VillagerCount >= amount, $"Can't kill {amount} villagers - only {VillagerCount} alive");
      List<Villager> villagers = Villagers.Values.ToList().Shuffle();
      for (int i = 0; i < amount; ++i) {
        villagers[i].Die(type, reasonKey);
      }
    }

    /// <summary>
    /// Same as the overload above, but draws only from that race's list.
    /// </summary>
    public void KillVillagers(string race, int amount, VillagerLossType type, string reasonKey) {
      if(DebugModes.Assertions)
        Assert.IsTrue(GetRaceAmount(race) >= amount, $"Can't kill {amount} {race} - only {GetRaceAmount(race)} alive");
      List<Villager> villagers = Races[race].ToList().ShuffleToNew();
      for (int i = 0; i < amount; ++i) {
        villagers[i].Die(type, reasonKey);
      }
    }

    #region Validators

    /// <summary>
    /// Checks the key first, so GetVillager's assertion is never hit for unknown ids.
    /// </summary>
    public bool IsAlive(int id) => Villagers.ContainsKey(id) && GetVillager(id).state.isAlive;

    /// <summary>
    /// Compares the profession model with the default one by reference and rejects villagers
    /// mid-transition, matching the filter in GetDefaultProfessionVillager.
    /// </summary>
    public bool CanBeAssignedProfession(int id) {
      if (!IsAlive(id)) return false;
      Villager villager = GetVillager(id);
      if (villager.professionModel != Serviceable.Settings.DefaultProfession) return false;
      if (villager.state.inWorkplaceTransition) return false;
      return true;
    }
    #endregion
  }
}
