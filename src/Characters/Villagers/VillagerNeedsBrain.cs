using System;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.MapObjects;
using UnityEngine;

namespace Rendania.Characters.Villagers
{
    /// <summary>
    /// How a villager sees to its needs: once its break time has passed since they were last met, it goes
    /// to the nearest hearth between two tasks, rests there, eats, and takes the housing of its race if its
    /// home gives it
    /// </summary>
    public class VillagerNeedsBrain : Serviceable
    {
        const float RestTime = 5f;

        public enum NeedPhase
        {
            None,
            GoingToProvider,
            Consuming
        }

        readonly Villager villager;
        readonly VillagerNeed hunger = new Hunger();
        CancellationTokenSource tokenSource;

        /// <summary>
        /// A restored villager starts a break it had begun anew.
        /// </summary>
        public VillagerNeedsBrain( Villager villager )
        {
            this.villager = villager;
            villager.state.needPhase = NeedPhase.None;
        }

        VillagerState State => villager.state;

        /// <summary>
        /// True while the villager is on its break, or sets out on one now.
        /// </summary>
        public bool TryTakeBreak()
        {
            if ( State.needPhase != NeedPhase.None )
                return true;
            if ( GameTime < State.lastNeedsFulfillment + EffectsService.GetVillagerBreakTime( villager ) || !villager.role.CanRest() )
                return false;

            TakeBreak().Forget();
            return true;
        }

        async UniTaskVoid TakeBreak()
        {
            var token = tokenSource = CancellationTokenSource.CreateLinkedTokenSource( villager.GetDestroyToken() );
            State.needPhase = NeedPhase.GoingToProvider;
            try
            {
                var hearth = BuildingsService.Hearths.Values.OrderBy( h => Vector3.Distance( h.Entrance, villager.Position ) ).FirstOrDefault();
                if ( hearth != null )
                    await villager.role.GoTo( hearth, AnimHookType.Resting, token );
                State.needPhase = NeedPhase.Consuming;
                var end = GameTime + RestTime;
                await UniTask.WaitUntil( () => GameTime >= end, PlayerLoopTiming.Update, token.Token );
            }
            catch ( Exception e ) when ( e is OperationCanceledException || e is GameStoppedException )
            {
                return;
            }

            hunger.UpdateStatus( villager );
            UpdateHousing();
            State.lastNeedsFulfillment = GameTime;
            State.needPhase = NeedPhase.None;
        }

        /// <summary>
        /// The race's housing need is met while its home is one that names the race.
        /// </summary>
        void UpdateHousing()
        {
            var need = villager.raceModel.racialHousingNeed;
            if ( need == null )
                return;

            if ( villager.GetHouse()?.model.housingRaces.Contains( villager.raceModel ) == true )
                villager.AddEffect( need.effect );
            else
                villager.RemoveEffect( need.effect );
        }

        /// <summary>
        /// A villager sent elsewhere drops its break; it takes the next one once it is free again.
        /// </summary>
        public void Cancel()
        {
            tokenSource?.Cancel();
            State.needPhase = NeedPhase.None;
        }
    }
}
