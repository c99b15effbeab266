/*
 * Runs a villager's life in the settlement from creation or restore, through a half-second loop,
 * until it is lost. SetUp or Restore fills in the models and the role. Register then starts the
 * loop that calls SlowUpdate, which refreshes speed, checks needs, and gives an idle villager
 * either a break or a new task. ChangeProfession swaps in a transition role while the villager
 * walks to its new workplace. Die tears down the loop, the role, the home and the registrations.
 */
using System;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Pathfinding;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Characters.Villagers
{
    /// <summary>
    /// A villager of the settlement: its race, its profession and the role it works in, its needs and
    /// the resolve effects on it. It looks for a task and sees to its needs twice a second.
    /// </summary>
    public class Villager : Actor
    {
        /// <summary>
        /// Period, in seconds, of the interval subscription that Register uses to drive SlowUpdate.
        /// </summary>
        const float UpdateDelta = 0.5f;

        public VillagerView view;
        /// <summary>
        /// NonSerialized, so Unity keeps it out of the prefab data; Restore replaces this fresh
        /// state with the saved one.
        /// </summary>
        [NonSerialized] public VillagerState state = new VillagerState();
        public RaceModel raceModel;
        public ProfessionModel professionModel;
        public Role role;
        public VillagerLeavingBrain leavingBrain;

        /// <summary>
        /// Checked in UpdateNeeds on the race's interval. Hunger and racial housing are handled by
        /// the needs brain instead.
        /// </summary>
        readonly VillagerNeed[] needs = { new Homeless() };
        VillagerNeedsBrain needsBrain;
        /// <summary>
        /// The interval subscription from Register. Die and OnDestroy dispose it so SlowUpdate
        /// stops.
        /// </summary>
        IDisposable mainRoutine;
        float nextNeedsCheck;
        /// <summary>
        /// Linked to the destroy token. The next ChangeProfession cancels it to stop the walk to
        /// the previous workplace.
        /// </summary>
        CancellationTokenSource transition;

        public override ActorState ActorState => state;
        public override ActorView ActorView => view;
        public override float BaseSpeed => raceModel.baseSpeed;

        public string Race => state.race;
        public string Profession => state.profession;

        /// <summary>
        /// Its walker, its look and the place for what it carries, where its prefab has none.
        /// </summary>
        void Awake()
        {
            if ( navAgent == null )
                navAgent = gameObject.AddComponent<AILerp>();
            if ( view == null )
            {
                view = new GameObject( "View" ).AddComponent<VillagerView>();
                // SetParent with false keeps the new object's local pose, so the view sits at the
                // villager's origin.
                view.transform.SetParent( transform, false );
            }
            if ( cargoContainer == null )
            {
                cargoContainer = new GameObject( "Cargo" );
                cargoContainer.transform.SetParent( transform, false );
            }
        }

        /// <summary>
        /// A new villager joins the settlement without a profession, as a builder.
        /// </summary>
        public void SetUp()
        {
            state.id = StateService.GetUniqueId();
            state.arrivalTime = GameTime;
            // The break time is counted from arrival, so a new villager does not go on a break at
            // once.
            state.lastNeedsFulfillment = GameTime;
            state.position = transform.position;
            state.rotation = transform.rotation;
            // SetUpModels reads state.race, so the race must be set on the state before SetUp is
            // called.
            SetUpModels( Settings.DefaultProfession.Name );
            nextNeedsCheck = GameTime + raceModel.needsInterval;
            // Runs after SetUpModels because it needs raceModel. state.isMale picks the list, and
            // when no name comes back the race's display name is used.
            state.name = GetRandomName();
            StateService.Actors.villagers.Add( state );
            foreach ( var effect in raceModel.initialEffects )
                AddEffect( effect );
            role = new Builder( this );
            // Called last, once the role exists, because the loop started here calls role methods.
            Register();
        }

        public void Restore( VillagerState state )
        {
            this.state = state;
            RestorePose();
            // Keeps the saved profession instead of the default one.
            SetUpModels( state.profession );
            role = RestoreRole();
            Register();
            // Runs after Register, so the villager is registered and its loop is running when the
            // role resumes.
            role.Restore();
        }

        void SetUpModels( string profession )
        {
            raceModel = Settings.GetRace( state.race );
            state.profession = profession;
            professionModel = Settings.GetProfessionModel( profession );
            // Both brains are made anew on every set up. The needs brain resets needPhase, so a
            // break saved half-way through is dropped.
            leavingBrain = new VillagerLeavingBrain( this );
            needsBrain = new VillagerNeedsBrain( this );
        }

        string GetRandomName() => ( state.isMale ? raceModel.maleNames : raceModel.femaleNames ).RandomElement() ?? raceModel.displayName.Text;

        void Register()
        {
            // Moves the villager under the game controller's transform, whatever parent it was
            // spawned under.
            transform.SetParent( GameController.transform );
            VillagersService.Register( this );
            mainRoutine = RXService.Interval( UpdateDelta ).Subscribe( SlowUpdate );
        }

        Role RestoreRole()
        {
            // Looks up the id in each saved role list in turn, and the first list holding it
            // decides the role. A villager found in none becomes a builder, with a new builder
            // state if the builders list lacks one too.
            var actors = StateService.Actors;
            if ( actors.workshopWorkers.GetById( Id ) is { } workshopWorker ) return new WorkshopWorker( this, workshopWorker );
            if ( actors.haulers.GetById( Id ) is { } hauler ) return new Hauler( this, hauler );
            if ( actors.clerks.GetById( Id ) is { } clerk ) return new Clerk( this, clerk );
            if ( actors.collectorWorkers.GetById( Id ) is { } collectorWorker ) return new CollectorWorker( this, collectorWorker );
            if ( actors.geologists.GetById( Id ) is { } geologist ) return new Geologist( this, geologist );
            if ( actors.miners.GetById( Id ) is { } miner ) return new Miner( this, miner );
            if ( actors.rainCatcherWorkers.GetById( Id ) is { } rainCatcherWorker ) return new RainCatcherWorker( this, rainCatcherWorker );
            if ( actors.scouts.GetById( Id ) is { } scout ) return new Scout( this, scout );
            if ( actors.blightFighters.GetById( Id ) is { } blightFighter ) return new BlightFighter( this, blightFighter );
            return new Builder( this, actors.builders.GetById( Id ) ?? new BuilderState( Id ) );
        }

        void SlowUpdate()
        {
            // Stops ticks that still arrive after Die has cleared isAlive.
            if ( !state.isAlive )
                return;

            // Speed is recomputed on every tick, so a change of road is picked up within half a
            // second.
            navAgent.speed = RoadsService.GetSpeedFor( this );
            UpdateNeeds();
            state.lastUpdate = GameTime;
            // The conditions short-circuit, so TryTakeBreak is only evaluated for a villager that
            // is not confused and is ready. A break that starts there, or is already running,
            // keeps it from looking for a task.
            if ( IsNotConfused() && role.IsReadyForTask() && !needsBrain.TryTakeBreak() )
                role.LookForNewTask();
        }

        /// <summary>
        /// Its home is seen to once every interval of the race; the needs brain sees to the rest on breaks.
        /// </summary>
        void UpdateNeeds()
        {
            // With needsInterval 30 and nextNeedsCheck 100, ticks before 100 return here. The
            // first tick at or after 100 runs the needs and sets the next check to that time plus
            // 30, so late ticks do not pile up.
            if ( GameTime < nextNeedsCheck )
                return;

            nextNeedsCheck = GameTime + raceModel.needsInterval;
            foreach ( var need in needs )
                need.UpdateStatus( this );
        }

        /// <summary>
        /// The villager leaves its role and its workplace and takes the new workplace at once; it works in
        /// the new role once it has reached it. A later change cancels the walk.
        /// </summary>
        public async UniTask ChangeProfession( string profession, ProductionBuilding building, int workplace, bool manual )
        {
            // The break and the old role are dropped, and the old slot freed, before the new slot
            // is joined. The new slot is therefore held while the villager is still on its way.
            needsBrain.Cancel();
            role.Dispose();
            ( HasWorkplace() ? GetWorkplace() as ProductionBuilding : null )?.Leave( this );
            building?.Join( workplace, this );
            // Cancelling the previous transition makes that earlier call return without setting a
            // role, so this call's role stays.
            transition?.Cancel();
            transition = CancellationTokenSource.CreateLinkedTokenSource( GetDestroyToken() );
            state.inWorkplaceTransition = true;
            // A transition role stands in during the walk, while profession, workId and workplace
            // already point at the new place.
            role = new TransitionRole( profession, this );
            state.profession = profession;
            professionModel = Settings.GetProfessionModel( profession );
            // A null building means the default work. workId becomes 0, which HasWorkplace reads
            // as no workplace.
            state.workId = building == null ? 0 : building.Id;
            state.workplace = workplace;
            try
            {
                // With no building there is no walk, so CreateRole gives a builder at once.
                if ( building != null )
                    await role.GoTo( building, transition );
            }
            catch ( Exception e ) when ( e is OperationCanceledException || e is GameStoppedException )
            {
                // On cancel or game stop, inWorkplaceTransition stays true and the transition role
                // stays in place.
                return;
            }
            state.inWorkplaceTransition = false;
            role = CreateRole( profession, building, workplace );
        }

        /// <summary>
        /// Chooses the role by the building's runtime type, testing the arms in order. A type with
        /// no arm throws with the model name.
        /// </summary>
        Role CreateRole( string profession, ProductionBuilding building, int workplace ) => building switch
        {
            null => new Builder( this ),
            Workshop => new WorkshopWorker( this, profession, building.Id, workplace ),
            Storage => new Hauler( this, profession, building.Id, workplace ),
            Institution => new Clerk( this, profession, building.Id, workplace ),
            Collector => new CollectorWorker( this, profession, building.Id, workplace ),
            Extractor => new Geologist( this, profession, building.Id, workplace ),
            Mine => new Miner( this, profession, building.Id, workplace ),
            RainCatcher => new RainCatcherWorker( this, profession, building.Id, workplace ),
            Relic => new Scout( this, profession, building.Id, workplace ),
            BlightPost => new BlightFighter( this, profession, building.Id, workplace ),
            _ => throw new NotImplementedException( building.ModelName )
        };

        /// <summary>
        /// Its workplace is gone: the role lets the villager go back to the default profession.
        /// </summary>
        public void ReactToRemovedWorkplace()
        {
            // A role that matches no case, such as a builder or a transition role, is left
            // unchanged.
            switch ( role )
            {
                case WorkshopWorker r: r.ReactToRemovedWorkplace(); break;
                case Hauler r: r.ReactToRemovedWorkplace(); break;
                case Clerk r: r.ReactToRemovedInstitution(); break;
                case CollectorWorker r: r.ReactToRemovedCollector(); break;
                case Geologist r: r.ReactToRemovedExtractor(); break;
                case Miner r: r.ReactToRemovedMine(); break;
                case RainCatcherWorker r: r.ReactToRemovedRainCatcher(); break;
                case Scout r: r.ReactToRemovedWorkplace(); break;
                case BlightFighter r: r.ReactToRemovedWorkplace(); break;
            }
        }

        /// <summary>
        /// 0 is the value ChangeProfession writes for no workplace.
        /// </summary>
        public bool HasWorkplace() => state.workId > 0;

        public Building GetWorkplace() => BuildingsService.GetBuilding( state.workId );

        public bool HaveHouse() => state.house > 0;

        public House GetHouse() => HaveHouse() ? BuildingsService.GetHouse( state.house ) : null;

        public string GetDisplayName() => state.name;

        public string GetLossText() => state.lossReason;

        /// <summary>
        /// A perk speed factor of 0.2 gives 1.2.
        /// </summary>
        public override float GetSpeedFactor() => 1f + state.perks.speedFactor;

        #region Resolve

        /// <summary>
        /// A stacking effect adds a stack each time; any other is on the villager once.
        /// </summary>
        public void AddEffect( ResolveEffectModel effect )
        {
            // Effects are keyed by name, so two models with the same name share one entry.
            if ( state.resolveEffects.TryGetValue( effect.Name, out var current ) )
            {
                // A stacking effect added three times ends with stacks 3; a non-stacking one stays
                // at 1.
                if ( effect.stacks )
                    current.stacks++;
                return;
            }

            // baseResolve is read only here, so later adds of the same effect leave it unchanged.
            state.resolveEffects[effect.Name] = new ResolveEffectState { baseResolve = EffectsService.GetResolveFor( effect ), stacks = 1 };
        }

        /// <summary>
        /// Removes the entry along with all its stacks.
        /// </summary>
        public void RemoveEffect( ResolveEffectModel effect ) => state.resolveEffects.Remove( effect.Name );

        public bool IsImpactedBy( ResolveEffectModel effect ) => state.resolveEffects.ContainsKey( effect.Name );

        public bool IsHungry() => IsImpactedBy( raceModel.hungerEffect );

        /// <summary>
        /// Sum of the Resolve of every effect on the villager.
        /// </summary>
        public int GetResolveImpact() => state.resolveEffects.Values.Sum( e => e.Resolve );

        /// <summary>
        /// Gives 0 when the effect is not on the villager.
        /// </summary>
        public int GetResolveImpact( ResolveEffectModel effect ) => state.resolveEffects.TryGetValue( effect.Name, out var e ) ? e.Resolve : 0;

        #endregion

        #region Perks

        public void ApplyOtherPerk( VillagerPerkModel perk )
        {
            // The perk's name is recorded before Apply runs.
            state.perks.otherPerks.Add( perk.Name );
            perk.Apply( this );
        }

        public void RemoveOtherPerk( VillagerPerkModel perk )
        {
            // Remove runs only when the name was recorded, so a perk that was never applied is not
            // undone.
            if ( state.perks.otherPerks.Remove( perk.Name ) )
                perk.Remove( this );
        }

        #endregion

        /// <summary>
        /// The villager leaves the settlement for good, and the reputation penalty rises by a point, scaled by the
        /// meta perk's rate.
        /// </summary>
        public void Leave( string reasonKey )
        {
            // A villager already lost adds no second penalty.
            if ( !state.isAlive )
                return;

            // Set before Die clears isAlive. The penalty then follows: with a bonus rate of 0.5 it
            // rises by 1.5.
            state.isLeaving = true;
            Die( VillagerLossType.Leave, reasonKey );
            ReputationService.AddReputationPenalty( 1f + MetaStateService.Perks.reputationPenaltyBonusRate );
        }

        public void Die( VillagerLossType lossType, string reasonKey )
        {
            // A second call, such as Leave after an earlier death, returns here.
            if ( !state.isAlive )
                return;

            Log.Info( $"{this} is lost: {lossType} {reasonKey}" );
            // Cleared first, so later SlowUpdate ticks and further Leave or Die calls stop at
            // their checks.
            state.isAlive = false;
            state.lossReason = reasonKey;
            mainRoutine?.Dispose();
            role.Dispose();
            // Frees the house slot only if the villager has a house.
            GetHouse()?.Leave( this );
            StatsService.VillagerDied( this );
            // Removing the state from the villagers list drops it from what the state service
            // holds.
            StateService.Actors.villagers.Remove( state );
            VillagersService.Unregister( this );
            Destroy( gameObject );
        }

        /// <summary>
        /// Also stops the loop when the object is destroyed without Die having been called.
        /// </summary>
        void OnDestroy() => mainRoutine?.Dispose();

        /// <summary>
        /// Shows the id, race and profession, as in the loss log line in Die.
        /// </summary>
        public override string ToString() => $"[{Id}] {Race} {Profession}";
    }
}
