/*
 * Base for actor behaviours that move an Actor's navigation agent through cancellable async steps
 * and move goods between the actor and storages. The GoTo overloads for buildings and hooks all
 * resolve to a Pose. The position overload waits a short random delay, sets a ground-level
 * destination and polls until it is reached, and HookTo then turns the actor toward the hook's
 * rotation frame by frame. Timed waits share State.lastActionStart: a wait that finds it already
 * set keeps counting from that start instead of restarting. A cancellation becomes
 * GameStoppedException when the game is no longer active and is otherwise rethrown.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Services;
using Pathfinding;
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Characters
{
	public abstract class ActorRole : Serviceable
	{
		/// <summary>
		/// Supplied by the subclass; Wait, GoInside and StopCurrentAction read and write its
		/// lastActionStart timer.
		/// </summary>
		protected abstract ActorRoleState State { get; }

		private Actor actor;
		/// <summary>
		/// Frame of the last hook rotation step, compared in HookTo so that two hook rotations on
		/// the same frame trip a debug assertion.
		/// </summary>
		private int lastFrameRotated;
		/// <summary>
		/// StopCurrentAction cancels and then replaces this source, so each cancel affects only
		/// actions started before it.
		/// </summary>
		private CancellationTokenSource cancellationToken = new CancellationTokenSource();

		#region Getters / Setters

		public int Id => actor.Id;
		protected AILerp NavAgent => actor.navAgent;
		protected Transform Transform => actor.transform;
		protected Vector3 Position => Transform.position;
		/// <summary>
		/// Returns whichever source is current at the time of the call, so callers should read it
		/// when they start an action.
		/// </summary>
		protected CancellationTokenSource Token => cancellationToken;

		public Good CarriedGood
		{
			// Kept on the actor's state rather than in the role, which lets Restore redraw the
			// carried item from that state.
			get => actor.ActorState.carriedGood;
			private set => actor.ActorState.carriedGood = value;
		}

		#endregion

		protected ActorRole() { }

		public ActorRole( Actor actor )
		{
			this.actor = actor;
		}

		/// <summary>
		/// Redraws the carried item when the actor's state says something is carried.
		/// </summary>
		public virtual void Restore()
		{
			if ( !CarriedGood.IsNone() )
			{
				ShowCarring( CarriedGood );
			}
		}

		public void LogInfo( object obj ) => actor.LogInfo( obj );

		protected abstract int GetMaxCapacity();

		protected abstract bool IsIdle();

		#region Core action

		public async UniTask GoToNearestStorage( CancellationTokenSource tokenSource )
		{
			await GoTo( BuildingsFinderService.FindNearestStorage( Position ), tokenSource );
		}

		public async UniTask GoTo( Building building, CancellationTokenSource tokenSource )
		{
			await GoTo( building.Entrance, tokenSource );
		}

		public async UniTask GoTo( Building building, AnimHookType hookType, CancellationTokenSource tokenSource )
		{
			await GoTo( building.GetHookFor( hookType ), tokenSource );
		}

		/// <summary>
		/// Cancellation is checked before moving, so an already cancelled source starts no
		/// movement; the rotation runs only after the destination is reached.
		/// </summary>
		public async UniTask GoTo( Pose hook, CancellationTokenSource tokenSource )
		{
			if ( tokenSource.IsCancellationRequested )
				throw GetCanceledException();

			if ( DebugModes.Assertions )
				LogInfo( $"{this} Will go to hook {hook.position}");

			await GoTo( hook.position, tokenSource );
			await HookTo( hook, tokenSource );
		}

		private async UniTask GoTo( Vector3 pos, CancellationTokenSource tokenSource )
		{
			// The random 0–0.2 second delay means actors given orders together do not all set
			// their destinations on the same frame.
			await WaitforAvoidence( tokenSource );
			SetDestination( pos );
			await WaitUntil( HasReachedDestination, tokenSource );
		}

		private UniTask WaitforAvoidence( CancellationTokenSource tokenSource )
		{
			// Goes through Wait, so this delay also uses and resets State.lastActionStart.
			return Wait( UnityEngine.Random.Range( 0f, 0.2f ), tokenSource );
		}

		private async UniTask HookTo( Pose hook, CancellationTokenSource tokenSource )
		{
			if ( tokenSource.IsCancellationRequested )
				throw GetCanceledException();

			if ( DebugModes.Assertions )
				LogInfo( $"{this} Will try to hook into {hook.position}" );

			// The agent's own rotation is switched off so it cannot fight the manual turn below;
			// SetDestination switches it back on for the next move.
			SwitchRotation( false );
			// The do-while always yields and rotates at least once. It stops within 1 degree of
			// the target: at 180 degrees per second and 60 fps each step turns 3 degrees, so a 90
			// degree turn takes about 30 frames.
			do
			{
				await Yield( tokenSource );
				if ( !IsGameActive )
					throw new GameStoppedException();
				// If the actor is destroyed during the yield, the hook simply ends without an
				// exception.
				if ( actor == null || actor.Destroyed )
					return;
				if ( DebugModes.Assertions )
					Assert.IsTrue( Time.frameCount > lastFrameRotated, $"{this} is trying to hook into two hooks at once!" );
				NavAgent.rotation = Quaternion.RotateTowards( Transform.rotation, hook.rotation, actor.hooksRotationSpeed * Time.deltaTime );
				lastFrameRotated = Time.frameCount;

			} while ( Quaternion.Angle( Transform.rotation, hook.rotation ) > 1f );
		}

		protected bool HasReachedDestination()
		{
			return NavAgent.reachedDestination;
		}

		public void SetDestination( Vector3 pos )
		{
			SwitchRotation( true );
			// The height is dropped so destinations lie on the y = 0 plane; a hook at (5, 2, 3)
			// becomes the destination (5, 0, 3).
			NavAgent.destination = new Vector3( pos.x, 0f, pos.z );
		}

		private void SwitchRotation( bool enabled )
		{
			NavAgent.enableRotation = enabled;
		}

		#endregion

		/// <summary>
		/// Example: with sec = 5 and GameTime 100 at the start, the actor stays inside until
		/// GameTime passes 105. A nonzero lastActionStart is kept, so the stay resumes from that
		/// earlier start.
		/// </summary>
		public async UniTask GoInside( Building building, float sec, CancellationTokenSource tokenSource )
		{
			if ( State.lastActionStart == 0f )
				State.lastActionStart = GameTime;
			await GoInside( building, () => GameTime > State.lastActionStart + sec, tokenSource );
			// Reset only after a normal exit; on cancellation StopCurrentAction clears the timer.
			State.lastActionStart = 0;
		}

		public async UniTask GoInside( Building building, Func<bool> predicate, CancellationTokenSource tokenSource )
		{
			if ( DebugModes.Assertions )
				LogInfo( $"{this} entered {building}" );

			// The actor is hidden and counted in villagersInside even for an unfinished building,
			// but its building id is recorded only for finished ones.
			HideActor();

			if ( building.BuildingState.finished )
			{
				SetInsideBuilding( building.Id );
			}

			building.BuildingState.villagersInside++;

			try
			{
				// Both a normal exit and a cancellation undo the count, the id and the hiding.
				// When the game has stopped, GameStoppedException is thrown instead, without that
				// cleanup.
				await WaitUntil( predicate, tokenSource );
				building.BuildingState.villagersInside--;
				SetInsideBuilding( 0 );
				ShowActor();

				if ( DebugModes.Assertions )
					LogInfo( $"{this} left {building}" );
			}
			catch ( OperationCanceledException )
			{
				if ( !IsGameActive )
					throw new GameStoppedException();
				building.BuildingState.villagersInside--;
				SetInsideBuilding( 0 );
				ShowActor();
				throw;
			}
		}

		/// <summary>
		/// Polls the predicate once per Update and calls it only while the game is active;
		/// otherwise GameStoppedException ends the wait.
		/// </summary>
		protected async UniTask WaitUntil( Func<bool> predicate, CancellationTokenSource tokenSource )
		{
			try
			{
				// The wait ends with the game scene, whose services its predicate may read
				await UniTask.WaitUntil( () => IsGameActive ? predicate() : throw new GameStoppedException(), PlayerLoopTiming.Update, tokenSource.Token );
			}
			catch ( OperationCanceledException )
			{
				if ( !IsGameActive )
					throw new GameStoppedException();
				throw;
			}
		}

		/// <summary>
		/// Resumes on the next Update of the player loop, honouring the given source's token.
		/// </summary>
		protected UniTask Yield( CancellationTokenSource tokenSource )
		{
			try
			{
				return UniTask.Yield( PlayerLoopTiming.Update, tokenSource.Token );
			}
			catch ( OperationCanceledException )
			{
				if ( !IsGameActive )
					throw new GameStoppedException();
				throw;
			}
		}

		public abstract void LookForNewTask();

		public abstract void Dispose();

		/// <summary>
		/// Waits on game time from State.lastActionStart. Example: start 40 and sec 2 finishes once
		/// GameTime exceeds 42, then clears the timer so the next wait starts fresh.
		/// </summary>
		public async UniTask Wait( float sec, CancellationTokenSource tokenSource )
		{
			if ( State.lastActionStart == 0f )
				State.lastActionStart = GameTime;
			try
			{
				await UniTask.WaitUntil( () => IsGameActive ? GameTime > State.lastActionStart + sec : throw new GameStoppedException(), PlayerLoopTiming.Update, tokenSource.Token );
				State.lastActionStart = 0;
			}
			catch ( OperationCanceledException )
			{
				if ( !IsGameActive )
					throw new GameStoppedException();
				throw;
			}
		}

		/// <summary>
		/// Chooses the exception for a cancellation detected before awaiting, matching what the
		/// awaited paths throw.
		/// </summary>
		private Exception GetCanceledException()
		{
			if ( IsGameActive )
				return new OperationCanceledException();
			else
				return new GameStoppedException();
		}

		/// <summary>
		/// Does nothing while idle, so the confusion time and OnActionCancelled are skipped when
		/// there is nothing to cancel.
		/// </summary>
		protected void CancelCurrentAsyncAction()
		{
			if ( IsIdle() )
				return;

			StopCurrentAction();
		}

		/// <summary>
		/// Cancelling comes first so tasks awaiting the old source see it, and the new source lets
		/// the next action start uncancelled. The timer is cleared, the confusion time is stamped,
		/// and the subclass is notified.
		/// </summary>
		public void StopCurrentAction()
		{
			if ( DebugModes.DeepLogs )
				LogInfo( $"{this} is forced to cancel its task!" );
			cancellationToken.Cancel();
			cancellationToken = new CancellationTokenSource();
			State.lastActionStart = 0;
			actor.ActorState.lastConfusion = GameTime;
			OnActionCancelled();
		}

		public void StopMoving()
		{
			NavAgent.destination = Position;
		}

		/// <summary>
		/// The good is stored under the owner building's name and id, then the hands are emptied.
		/// </summary>
		protected void DisposeCarriedGoodToStorage( Building operationOwner, StorageOperationType operationType )
		{
			StorageService.Store( CarriedGood, operationOwner.BuildingModel.Name, operationOwner.Id, operationType );
			DisposeCarriedGood();
		}

		protected void DisposeCarriedGoodTo( BuildingStorage storage )
		{
			storage.Store( CarriedGood );
			DisposeCarriedGood();
		}

		protected Storage GetStorage()
		{ 
			return StorageService.GetStorage();
		}

		protected void LockInMain( Good good, Building operationOwner, StorageOperationType operationType = StorageOperationType.Production )
		{
			StorageService.Lock( good, Id, operationOwner.ModelName, operationOwner.Id, operationType );
		}

		protected Good TakeFromMain()
		{
			return StorageService.Take( Id );
		}

		protected void LockGood( LockedGoodsCollection goods, Good good )
		{
			goods.Lock( Id, good );
		}

		/// <summary>
		/// Example: 30 in main storage, capacity 10 and limit 5 give 5.
		/// </summary>
		protected int GetMaxAmountOf( Good good, int limit )
		{
			return Mathf.Min( GetMaxAmountOf( good ), limit );
		}

		/// <summary>
		/// The smaller of the main storage's stock of the good and this role's capacity.
		/// </summary>
		protected virtual int GetMaxAmountOf( Good good )
		{
			return Mathf.Min( GetStorage().GetAmount( good.name ), GetMaxCapacity() );
		}

		protected void ReleaseGood( Building operationOwner, StorageOperationType operationType = StorageOperationType.IngredientsReturn )
		{
			StorageService.Release( Id, operationOwner.ModelName, operationOwner.Id, operationType );
		}

		protected void StoreWithSound( Good good, string ownerModel, int ownerId, StorageOperationType type = StorageOperationType.Production )
		{
			StorageService.Store( good, ownerModel, ownerId, type );
			SoundsManager.Play3DSoundEffect( Sounds.GetStoringSoundFor( good ), Position );
		}

		protected void StoreWithSound( Good good, BuildingStorage storage )
		{
			storage.Store( good );
			SoundsManager.Play3DSoundEffect( Sounds.GetStoringSoundFor( good ), Position );
		}

		protected void LockIn( IStorage storage, Good good, Building operationOwner, StorageOperationType type )
		{
			StorageService.LockIn( storage, good, Id, operationOwner.BuildingModel.Name, operationOwner.Id, type );
		}

		protected void ReturnTo( IStorage storage, Good good, Building operationOwner )
		{
			StorageService.ReturnTo( storage, good, operationOwner.BuildingModel.Name, operationOwner.Id );
		}

		protected void ReleaseTo( IStorage storage, Building operationOwner, StorageOperationType type )
		{
			StorageService.ReleaseTo( storage, Id, operationOwner.BuildingModel.Name, operationOwner.Id, type );
		}

		protected Good TakeFrom( IStorage storage, Building operationOwner, StorageOperationType type )
		{
			return StorageService.TakeFrom( storage, Id, operationOwner.BuildingModel.Name, operationOwner.Id, type );
		}

		/// <summary>
		/// Removes the visual item first, then sets the state to Good.None.
		/// </summary>
		public void DisposeCarriedGood()
		{
			DisposeCarriedItem();
			ResetCarriedGood();
		}

		private void ResetCarriedGood()
		{
			CarriedGood = Good.None;
		}

		protected abstract void DisposeCarriedItem();

		public abstract void OnActionCancelled();

		/// <summary>
		/// Expects empty hands; this is checked only as a debug assertion, and otherwise the old
		/// good is overwritten.
		/// </summary>
		public void SetCarriedGood( Good good )
		{
			if ( DebugModes.Assertions )
				Assert.IsTrue( CarriedGood.IsNone(), $"{this} is trying to carry {good} but he already have {CarriedGood}!" );
			CarriedGood = good;
			ShowCarring( CarriedGood );
		}

		protected abstract void ShowCarring( Good good );

		protected void SwitchAnim( string anim, bool isOn )
		{
			actor.ActorView.Show( anim, isOn );
		}

		protected void ShowActor()
		{
			actor.Show();
		}

		protected void HideActor()
		{
			actor.Hide();
		}

		protected void SetInsideBuilding( int id )
		{
			actor.ActorState.building = id;
		}
	}
}
