/*
 * Runs a villager's job at a blight post, which is one of three kinds: burning cysts on blighted
 * buildings, carrying ingredients from main storage to the post, or producing at the post.
 * LookForNewTask tries them in that priority order and starts only the first that applies. Each
 * job is an async chain of steps, and each step writes its phase into the serialized state before
 * it awaits. Restore can then re-enter the chain, and any step whose stored phase is already past
 * it returns at once. On cancellation each step's catch releases its locks, goods and removal
 * watch and rethrows, and a cyst-deactivation subscription stops a fight in progress.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Services;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Characters.Villagers
{
	public class BlightFighter : Role
	{
		/// <summary>
		/// Phases are compared with &lt; and &gt;, so the declaration order is the order of the
		/// steps; reordering these members changes which steps a resumed chain skips.
		/// </summary>
		public enum DeliveryPhase
		{
			None,
			GoingToStorage,
			GoingToPost,
		}

		/// <summary>
		/// The members after None follow ExecuteFight's awaits in order: fuel, walk to the cyst,
		/// wait, burn.
		/// </summary>
		public enum FightingPhase
		{
			None,
			GoingForFuel,
			GoingToCyst,
			Waiting,
			Fighting,
		}

		public enum ProducingPhase
		{
			None,
			GoingToPost,
			Producing,
		}

		/// <summary>
		/// Holds everything needed to resume after a load; the post reference is not saved and
		/// Restore rebuilds it from state.post.
		/// </summary>
		private BlightFighterState state;
		private BlightPost post;
		/// <summary>
		/// At most one building is watched at a time; a new watch or a release disposes the
		/// previous subscription.
		/// </summary>
		private IDisposable buildingRemovedEvent;
		private IDisposable routine;

		protected override ActorRoleState State => state;

		public DeliveryPhase Delivery
		{
			get => state.deliveryPhase;
			set => state.deliveryPhase = value;
		}

		public ProducingPhase Producing
		{
			get => state.producingPhase;
			set => state.producingPhase = value;
		}

		public FightingPhase Fighting
		{
			get => state.fightingPhase;
			set => state.fightingPhase = value;
		}
		
		public float WorkStartTime => state.workStartTime;
		public float WorkEndTime => state.workEndTime;

		private BlightConfig Config => Settings.blightConfig;

		/// <summary>
		/// Used for a new assignment: it creates fresh state, joins the post at the given workplace
		/// slot and registers the state. The other constructor is given saved state, so it only
		/// subscribes.
		/// </summary>
		public BlightFighter(Villager villager, string profession, int postId, int workplaceIndex) : base(villager)
		{
			state = new BlightFighterState(villager.Id, profession);

			JoinBlightPost(BuildingsService.GetBlightPost(postId), workplaceIndex);
			StateService.Register(state);
			SubscribeForSeasonChange();
		}

		private void SubscribeForSeasonChange() =>
			routine = BlightService.OnCystsDeactivation.Subscribe(OnCystsDeactivation);

		public BlightFighter(Villager villager, BlightFighterState state) : base(villager)
		{
			this.state = state;
			SubscribeForSeasonChange();
		}

		private void JoinBlightPost(BlightPost post, int workplaceIndex)
		{
			this.post = post;
			state.post = post.Id;
			post.Join(workplaceIndex, villager);
		}

		public override void LookForNewTask()
		{
			if (DebugModes.Assertions)
			{
				Assert.IsTrue(IsIdle());
				Assert.IsTrue(CarriedGood.IsNone());
			}

			// Fighting outranks delivery and delivery outranks production; if none applies,
			// nothing is started and the fighter stays idle.
			if (ShouldFight())
			{
				ExecuteFight(FindBestTarget()).Forget();
				return;
			}

			var goodToFetch = GetBestGoodToObtain();
			if (!goodToFetch.IsNone())
			{
				ExecuteDelivery(goodToFetch).Forget();
				return;
			}

			if (post.CanStartProduction())
			{
				ExecuteProducingGoods(post.CreatePotentialProduction(villager)).Forget();
				return;
			}
		}

		public override void Restore()
		{
			base.Restore();
			// This must come before the Execute calls below, because they read post.
			post = BuildingsService.GetBlightPost(state.post);

			if (DebugModes.Assertions)
				Assert.IsFalse(Delivery == DeliveryPhase.GoingToPost && CarriedGood.IsNone());

			if (Delivery > DeliveryPhase.None)
				ExecuteDelivery(RestoreDeliveryGood()).Forget();

			if (Producing > ProducingPhase.None)
				ExecuteProducingGoods(post.GetProductionFor(Id)).Forget();

			if (Fighting > FightingPhase.None)
				ExecuteFight(RestoreBuildingBlight()).Forget();
		}

		private BuildingBlight RestoreBuildingBlight() =>
			BuildingsService.GetBuilding(state.targetBuilding).GetBuildingBlight();

		/// <summary>
		/// Before the walk to the post, the good is still locked in storage under this villager's
		/// Id, so it is peeked there; from GoingToPost on, it is the carried good.
		/// </summary>
		private Good RestoreDeliveryGood() =>
			Delivery <= DeliveryPhase.GoingToStorage
				? GetStorage().PeekLock(Id)
				: CarriedGood;

		private bool ShouldFight() =>
			IsTimeToFigt() && AnyFreeCysts() && HasFuel();

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so the second alternative is Clearance with less time
		/// left than the preparation time, e.g. 20 left against 30 of preparation time starts
		/// fighting early so fighters are in place.
		/// </summary>
		private bool IsTimeToFigt() =>
			BlightService.AreCystsActive() ||
			CalendarService.Season == Season.Clearance &&
			CalendarService.GetTimeTillNextSeasonChange() < Config.blightFightersPreparationTime;

		private bool AnyFreeCysts() => BlightService.CountGlobalFreeCysts() > 0;

		private bool HasFuel() => GetStorage().IsAvailable(GetFuel());

		private int GetFuelPerCyst() => post.model.fuelPerCyst;

		private Good GetFuel() => new Good(Config.blightPostFuel.Name, GetFuelPerCyst());

		/// <summary>
		/// Does a linear scan for the nearest building blight that still has cysts free to burn,
		/// measuring from the building centre; returns null when there is none, and on a tie the
		/// first one found is kept.
		/// </summary>
		public BuildingBlight FindBestTarget()
		{
			BuildingBlight bestTarget = null;
			var bestDist = float.MaxValue;
			foreach (var blight in BuildingsService.BuildingsBlights)
			{
				if (blight.GetFreeToBurnCysts() > 0)
				{
					var dist = Vector3.Distance(blight.Owner.Center, Position);
					if (bestTarget == null || dist < bestDist)
					{
						bestTarget = blight;
						bestDist = dist;
					}
				}
			}

			return bestTarget;
		}

		private async UniTaskVoid ExecuteFight(BuildingBlight blight)
		{
			LogInfo($"{this} is going to {blight.Owner} in order to fight");
			try
			{
				// The target is recorded before any await, so a save taken mid-fight can find the
				// building again in RestoreBuildingBlight.
				state.targetBuilding = blight.Id;
				PrepareForBuildingRemoval(blight.Owner);
				// A cyst is locked only on a fresh start, so a resumed fight does not lock a
				// second one.
				if (Fighting == FightingPhase.None)
					RegisterForCleaning(blight);

				await GoForFuel();
				PrepareForBuildingRemoval(blight.Owner);
				await GoToCyst(blight);
				await WaitForFight(blight);
				await Fight(blight);
				// The fuel leaves storage only after the cyst has burned; if the chain is
				// cancelled, the catch hands the still-locked fuel back instead.
				RemoveFuel();
				UnregisterFromCleaning(blight);
				ReleaseBuildingRemoval();
				Fighting = FightingPhase.None;
			}
			catch (OperationCanceledException)
			{
				// Returns the locked fuel and drops the cyst lock and removal watch before the
				// cancellation goes on.
				if (GetStorage().HasLockedGoodFor(Id))
					ReleaseGood(post, StorageOperationType.IngredientsReturn);
				ReleaseBuildingRemoval();
				UnregisterFromCleaning(blight);
				throw;
			}
		}

		/// <summary>
		/// The hydrant is searched from the current position each time, but fuel is locked only
		/// when the phase is None, so a resume in GoingForFuel walks again without locking twice.
		/// </summary>
		private async UniTask GoForFuel()
		{
			if (Fighting > FightingPhase.GoingForFuel)
				return;

			var fuel = GetFuel();
			var hydrant = BuildingsFinderService.FindNearestHydrant(villager.Position);

			try
			{
				if (Fighting == FightingPhase.None)
					LockInMain(fuel, post, StorageOperationType.BuildingGeneric);

				Fighting = FightingPhase.GoingForFuel;
				// Swaps the removal watch to the hydrant during the walk; it is released on
				// arrival, and the cyst's building is watched again after it.
				PrepareForBuildingRemoval(hydrant);
				await GoTo(hydrant, Token);
				ReleaseBuildingRemoval();
			}
			catch (OperationCanceledException)
			{
				if (DebugModes.DeepLogs)
					LogInfo($"{this} breaked going for fuel to {hydrant}");
				ReleaseBuildingRemoval();
				throw;
			}
		}

		private void RemoveFuel() => TakeFromMain();

		/// <summary>
		/// The watched building's IsRemoved turning true stops the current action, which cancels
		/// the awaited step; AddTo also ties the subscription to the villager.
		/// </summary>
		private void PrepareForBuildingRemoval(Building building)
		{
			buildingRemovedEvent?.Dispose();
			buildingRemovedEvent = building.IsRemoved
				.Where(v => v)
				.Subscribe(_ => StopCurrentAction())
				.AddTo(villager);
		}

		private void ReleaseBuildingRemoval()
		{
			buildingRemovedEvent?.Dispose();
			buildingRemovedEvent = null;
		}


		private void RegisterForCleaning(BuildingBlight blight)
		{
			blight.LockCystFor(villager);
		}

		private void UnregisterFromCleaning(BuildingBlight blight)
		{
			blight.ReleaseCystFor(villager);
		}

		/// <summary>
		/// The waiting flag is turned off on both completion and cancellation, so the animation
		/// does not stay on after the step ends.
		/// </summary>
		private async UniTask WaitForFight(BuildingBlight blight)
		{
			if (Fighting > FightingPhase.Waiting)
				return;

			try
			{
				Fighting = FightingPhase.Waiting;
				ShowWaitingAnim();
				await Wait(GetPreparationTimeLeft(), Token);
				CleanUpAfterWaiting();
			}
			catch (OperationCanceledException)
			{
				CleanUpAfterWaiting();
				LogInfo($"{this} breaked going to the {blight}");
				throw;
			}
		}

		private void ShowWaitingAnim() => View.Show(post.model.animWaitFlag, true);

		private void CleanUpAfterWaiting() => View.Show(post.model.animWaitFlag, false);

		/// <summary>
		/// Returns zero once cysts are fully active, and the remaining transition time while
		/// activation is under way. Otherwise it returns the time to the season change plus the
		/// whole transition, e.g. 20 left and transitionDuration 5 gives 25.
		/// </summary>
		private float GetPreparationTimeLeft()
		{
			if (BlightService.AreCystsActive() && !BlightService.IsActivationTransition())
				return 0;

			if (BlightService.IsActivationTransition())
				return BlightService.GetTransitionTimeLeft();

			return CalendarService.GetTimeTillNextSeasonChange() + Config.transitionDuration;
		}

		private async UniTask GoToCyst(BuildingBlight blight)
		{
			if (Fighting > FightingPhase.GoingToCyst)
				return;

			try
			{
				Fighting = FightingPhase.GoingToCyst;
				await GoTo(blight.GetAnimHookToBurn(villager), Token);
			}
			catch (OperationCanceledException)
			{
				LogInfo($"{this} breaked going to the {blight.Owner}");
				throw;
			}
		}

		/// <summary>
		/// There is no phase check here, so a resumed fight waits the full burning time again.
		/// SetWorkingTime records the window that WorkStartTime and WorkEndTime expose.
		/// </summary>
		private async UniTask Fight(BuildingBlight blight)
		{
			try
			{
				Fighting = FightingPhase.Fighting;
				ShowFightingAnim();
				SetWorkingTime(GetBurningTime());
				PlayFightingSound();
				await Wait(GetBurningTime(), Token);
				blight.CystBurned(villager);
				CleanUpAfterFighting();
			}
			catch (OperationCanceledException)
			{
				CleanUpAfterFighting();
				throw;
			}
		}

		/// <summary>
		/// The post's base time per cyst plus its bonus time is passed to EffectsService for the
		/// final duration.
		/// </summary>
		private float GetBurningTime() =>
			EffectsService.GetCystBurningTime(post.model.timePerCyst + post.state.bonusBurningTime);

		private void PlayFightingSound()
		{
			SoundsManager.Play3DLoopedSoundEffect(Sounds.FlamethrowerLoop, villager.Position, ShouldStopFightingLoop);
		}

		/// <summary>
		/// The looped sound polls this; it ends when the villager is gone or the phase leaves
		/// Fighting, either at the reset after a burn or in OnActionCancelled.
		/// </summary>
		private bool ShouldStopFightingLoop() =>
			villager == null ||
			villager.Destroyed ||
			Fighting != FightingPhase.Fighting;

		private void ShowFightingAnim() => View.Show(post.model.animFightFlag, true);

		private void CleanUpAfterFighting() => View.Show(post.model.animFightFlag, false);

		private void SetWorkingTime(float duration)
		{
			state.workStartTime = GameTime;
			state.workEndTime = GameTime + duration;
		}

		private async UniTaskVoid ExecuteDelivery(Good good)
		{
			// A None good means there is nothing to fetch; otherwise the good is collected and
			// then delivered, and each step skips itself on resume.
			if (good.IsNone())
				return;

			await CollectRequiredGoods(good);
			await DeliverToBlightPost(good);
		}

		private async UniTask CollectRequiredGoods(Good good)
		{
			if (Delivery > DeliveryPhase.GoingToStorage)
				return;

			LogInfo($"{this} is going to storage for {good} to produce in {post}");
			try
			{
				// The good is locked only on a fresh start; on cancellation the lock is released
				// as an ingredients return.
				if (Delivery == DeliveryPhase.None)
					LockInMain(good, post, StorageOperationType.Production);

				Delivery = DeliveryPhase.GoingToStorage;
				await GoToNearestStorage(Token);
				LogInfo($"{this} obtained {good} for  {post}");
			}
			catch (OperationCanceledException)
			{
				LogInfo($"{this} breaked going to storage for {good} to produce in {post}");
				ReleaseGood(post, StorageOperationType.IngredientsReturn);
				throw;
			}
		}

		private async UniTask DeliverToBlightPost(Good good)
		{
			LogInfo($"{this} is going to {post} with {good}");
			try
			{
				// The good is taken from storage only before the walk to the post, because on a
				// resume in GoingToPost it is already carried.
				if (Delivery < DeliveryPhase.GoingToPost)
					SetCarriedGood(TakeFromMain());

				Delivery = DeliveryPhase.GoingToPost;
				await GoTo(post, Token);

				post.state.ingredientsStorage.Add(good);
				DisposeCarriedGood();
				Delivery = DeliveryPhase.None;
			}
			catch (OperationCanceledException)
			{
				LogInfo($"{this} breaked while going to {post} with {good}");
				// Cancelled goods go back to storage and are removed from the villager's hands.
				StorageService.Store(good, StorageOperationType.IngredientsReturn);
				DisposeCarriedGood();
				throw;
			}
		}

		/// <summary>
		/// Asks the post for the good it needs most, capped at what this villager can carry.
		/// </summary>
		private Good GetBestGoodToObtain() => post.GetBestGoodToObtain(GetMaxCapacity()).good;

		private async UniTaskVoid ExecuteProducingGoods(BlightPostProductionState production)
		{
			if (DebugModes.Assertions)
				Assert.IsNotNull(production, $"{this} has invalid production state");

			LogInfo($"{this} is going to {post} in order to produce {production}");
			try
			{
				await GoToBlightPost(production);
				await Produce(production);
			}
			catch (OperationCanceledException)
			{
				post.ProductionBreaked(production);
				throw;
			}
		}

		private async UniTask GoToBlightPost(BlightPostProductionState production)
		{
			if (Producing > ProducingPhase.GoingToPost)
				return;

			try
			{
				// Ingredients leave the post's storage only on a fresh start; a resumed walk
				// already removed them when it first began.
				if (Producing == ProducingPhase.None)
				{
					if (DebugModes.Assertions)
						Assert.IsTrue(post.CanStartProduction(), "Can't start any production!");

					post.state.ingredientsStorage.Remove(production.ingredients);
				}

				Producing = ProducingPhase.GoingToPost;
				await GoTo(post, Token);
			}
			catch (OperationCanceledException)
			{
				LogInfo($"{this} breaked going to the {post}");
				throw;
			}
		}

		private async UniTask Produce(BlightPostProductionState production)
		{
			LogInfo($"{this} starting to produce in {post}");

			try
			{
				// Production is started only once, so a resume in the Producing phase continues
				// the existing production state.
				PrepareForProduce(production);
				LogInfo($"{this} will produce for {post.GetProductionTime(production)} sec");
				await GoInside(post, production.IsProductionFinished, Token);
				post.FinishProduction(production);
				Producing = ProducingPhase.None;
				LogInfo($"{this} finished {production} at {post}");
			}
			catch (OperationCanceledException)
			{
				LogInfo($"{this} breaked {production} at {post}");
				throw;
			}
		}

		private void PrepareForProduce(BlightPostProductionState production)
		{
			if (Producing >= ProducingPhase.Producing)
				return;

			post.StartProduction(production);
			Producing = ProducingPhase.Producing;
		}

		/// <summary>
		/// Resting is refused whenever a fight is due.
		/// </summary>
		public override bool CanRest() => !ShouldFight();

		protected override bool IsIdle() =>
			Delivery == DeliveryPhase.None &&
			Producing == ProducingPhase.None &&
			Fighting == FightingPhase.None;

		public void ReactToRemovedWorkplace()
		{
			StopCurrentAction();
			Release();
			// Clearing the id keeps saved state from pointing at the removed building.
			state.post = 0;
		}

		public override void OnActionCancelled()
		{
			Delivery = DeliveryPhase.None;
			Producing = ProducingPhase.None;
			Fighting = FightingPhase.None;
		}

		public override void Dispose()
		{
			// Cancels any running chain first, so its catch blocks run before the fighter leaves
			// the post.
			CancelCurrentAsyncAction();
			LeavePost();
			routine.Dispose();
			StateService.Unregister(state);
		}

		private void LeavePost()
		{
			post?.Leave(villager);
			state.post = 0;
		}

		public override string GetState() => JSON.ToJson(state);

		private void OnCystsDeactivation()
		{
			if (Fighting > FightingPhase.None)
			{
				// Cancelling the fight chain runs its catch blocks, which return the fuel and free
				// the cyst.
				StopCurrentAction();
			}
		}
	}
}
