/*
 * Contract for the villager registry: villagers by id, lists by profession and by race, a count
 * and a stream of new villagers. Register and Unregister add and drop a villager. The profession,
 * race, default-profession and homeless counts have an all-villagers form and, for the last two, a
 * per-race form.
 */
using System;
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model;

namespace Rendania.Services
{
    public interface IVillagersService : IService
    {
        int VillagerCount { get; }
        Dictionary<int, Villager> Villagers { get; }
        Dictionary<string, List<Villager>> Professions { get; }
        Dictionary<string, List<Villager>> Races { get; }
        IObservable<Villager> OnNewVillager { get; }

        void Register( Villager villager );
        void Unregister( Villager villager );
        int GetProfessionCount( string profession );
        int GetRaceAmount( string race );
        int GetDefaultProfessionAmount();
        int GetDefaultProfessionAmount( string race );
        int GetHomelessAmount();
        int GetHomelessAmount( string race );
        void ReleaseFromProfession( Villager villager, bool manual = true );
        Villager SpawnNewVillager( RaceModel race );
        Villager GetVillager( int id );
        bool IsAlive( int id );
        /// <summary>
        /// Both forms take a loss type and a reason key, and one adds a race to narrow the deaths.
        /// </summary>
        void KillVillagers( int amount, VillagerLossType type, string reasonKey );
        void KillVillagers( string race, int amount, VillagerLossType type, string reasonKey );
        Villager GetDefaultProfessionVillager( string race, ProductionBuilding building );
        /// <summary>
        /// manual defaults to true here and in ReleaseFromProfession, so callers pass false to mark
        /// a change as not manual.
        /// </summary>
        void SetProfession( Villager villager, string profession, ProductionBuilding building, int workplace, bool manual = true );
    }
}
