using System;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Characters.Villagers
{
    // A villager of the settlement: its race, its profession and where it works
    public class Villager : Actor
    {
        [NonSerialized] public VillagerState state = new VillagerState();
        public ProfessionModel professionModel;
        public RaceModel raceModel;
        [SerializeField] float baseSpeed = 1f;

        public override ActorState ActorState => state;
        public override float BaseSpeed => baseSpeed;

        public string Race => state.race;
        public string Profession => state.profession;
        public Vector3 Position => transform.position;

        /// <summary>
        /// A new villager joins the settlement without a profession.
        /// </summary>
        public void SetUp()
        {
            state.id = StateService.GetUniqueId();
            raceModel = Settings.GetRace( Race );
            SetProfession( Settings.DefaultProfession.Name );
            StateService.Actors.villagers.Add( state );
            VillagersService.Register( this );
        }

        void SetProfession( string profession )
        {
            state.profession = profession;
            professionModel = Settings.GetProfessionModel( profession );
        }

        /// <summary>
        /// Leaves the workplace held so far, then takes the new one.
        /// </summary>
        public UniTask ChangeProfession( string profession, ProductionBuilding building, int workplace, bool manual )
        {
            if ( HasWorkplace() )
                ( (ProductionBuilding)GetWorkplace() ).ProductionState.workers[state.workplace] = 0;

            SetProfession( profession );
            state.workId = building == null ? 0 : building.Id;
            state.workplace = workplace;
            if ( building != null )
                building.ProductionState.workers[workplace] = Id;

            return UniTask.CompletedTask;
        }

        public bool HasWorkplace() => state.workId > 0;

        public Building GetWorkplace() => BuildingsService.GetBuilding( state.workId );

        public bool HaveHouse() => state.house > 0;

        public override float GetSpeedFactor() => 1f;

        public void ApplyOtherPerk( VillagerPerkModel perk ) => state.perks.otherPerks.Add( perk.Name );

        public void RemoveOtherPerk( VillagerPerkModel perk ) => state.perks.otherPerks.Remove( perk.Name );

        /// <summary>
        /// The villager leaves the settlement for good.
        /// </summary>
        public void Leave( string reasonKey )
        {
            state.isLeaving = true;
            Die( VillagerLossType.Leave, reasonKey );
        }

        public void Die( VillagerLossType lossType, string reasonKey )
        {
            Log.Info( $"{this} died: {lossType} {reasonKey}" );
            state.isAlive = false;
            StatsService.VillagerDied( this );
            StateService.Actors.villagers.Remove( state );
            VillagersService.Unregister( this );
            Destroy( gameObject );
        }

        public override string ToString() => $"[{Id}] {Race} {Profession}";
    }
}
