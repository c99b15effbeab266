/*
 * Serializable store of villager and cart states, plus one list per kind of role. GetListFor picks
 * a list by the runtime type of a state and tests the switch arms in order, so a state matching an
 * earlier arm never reaches a later one. A null or unmatched state gives null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rendania.Characters.Carts;
using Rendania.Characters.Villagers;

namespace Rendania.Model.State
{
    // The villagers and carts of the game, and the state of each one's role, by kind of role
    [Serializable]
    public class ActorsState
    {
        /// <summary>
        /// GetListFor never returns villagers; carts is returned for any state that is a CartState.
        /// </summary>
        public List<VillagerState> villagers = new List<VillagerState>();
        public List<CartState> carts = new List<CartState>();

        /// <summary>
        /// Each role list starts empty; GetListFor maps the state type of the matching name onto
        /// it.
        /// </summary>
        public List<BuilderState> builders = new List<BuilderState>();
        public List<ClerkState> clerks = new List<ClerkState>();
        public List<CollectorWorkerState> collectorWorkers = new List<CollectorWorkerState>();
        public List<GeologistState> geologists = new List<GeologistState>();
        public List<MinerState> miners = new List<MinerState>();
        public List<RainCatcherWorkerState> rainCatcherWorkers = new List<RainCatcherWorkerState>();
        public List<WorkshopWorkerState> workshopWorkers = new List<WorkshopWorkerState>();
        public List<HaulerState> haulers = new List<HaulerState>();
        public List<ScoutState> scouts = new List<ScoutState>();
        public List<BlightFighterState> blightFighters = new List<BlightFighterState>();

        /// <summary>
        /// Cart role lists: a cart state is routed here only if it is not a CartState, since the
        /// CartState arm is tested first.
        /// </summary>
        public List<ProductionStorageCartState> storageCarts = new List<ProductionStorageCartState>();
        public List<HaulerCartState> haulersCarts = new List<HaulerCartState>();
        public List<BlightFighterCartState> blightFightersCarts = new List<BlightFighterCartState>();

        /// <summary>
        /// The list that keeps states of the kind.
        /// </summary>
        public IList GetListFor( IIdentifiable state ) => state switch
        {
            CartState => carts,
            BuilderState => builders,
            ClerkState => clerks,
            CollectorWorkerState => collectorWorkers,
            GeologistState => geologists,
            MinerState => miners,
            RainCatcherWorkerState => rainCatcherWorkers,
            WorkshopWorkerState => workshopWorkers,
            HaulerState => haulers,
            ScoutState => scouts,
            BlightFighterState => blightFighters,
            ProductionStorageCartState => storageCarts,
            HaulerCartState => haulersCarts,
            BlightFighterCartState => blightFightersCarts,
            _ => null
        };
    }
}
