/*
 * Drives a cart actor. SetUp creates the cart for a production building, and Restore rebuilds it
 * from saved state. Both paths resolve the model from settings, create a role matching the model
 * type, register with CartsService and start a half-second update interval. Each update refreshes
 * navigation speed. When the cart is alive, not confused and its role idle, the update asks the
 * role for a task, or otherwise drives the cart home under a cancellable idle token. Dying stops
 * updates and the role, plays the dying view, unregisters and destroys the object after a delay.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Characters.UI;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Model.Sound;
using Rendania.Services;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;
using Object = UnityEngine.Object;

namespace Rendania.Characters.Carts
{
  public class Cart : Actor
  {
    /// <summary>
    /// Seconds between SlowUpdate ticks.
    /// </summary>
    private const float updateDelta = 0.5f;

    public CartView  view;
    public CartState state;
    public CartModel model;
    public CartRole  role;

    private IDisposable mainRoutine;

    /// <summary>
    /// Non-null from the start of a trip home until CancleIdling; IsIdling reads it.
    /// </summary>
    private CancellationTokenSource idleCancellationToken;

    public override ActorState ActorState => state;
    public override ActorView  ActorView  => view;
    public override float      BaseSpeed  => model.baseSpeed;

    /// <summary>
    /// State must be set first because SetUpModel reads state.model, and the model must exist
    /// before GetRoleFromState switches on its type. Unlike SetUp, the state is not registered
    /// here.
    /// </summary>
    public void Restore( CartState state )
    {
      this.state = state;

      RestorePose();
      SetUpModel();
      SetUpRole( GetRoleFromState() );
      GameMB.CartsService.Register( this );

      role.Restore();

      SetUpUpdates();
    }

    /// <summary>
    /// The model comes from state.model, which SetUpInitialState leaves untouched; only this path
    /// registers the state.
    /// </summary>
    public void SetUp( ProductionBuilding building )
    {
      SetUpModel();
      SetUpInitialState( building );
      SetUpRole( CreateNewRole( building ) );
      GameMB.CartsService.Register( this );
      GameMB.StateService.Register( state );

      SetUpUpdates();
    }

    private void SetUpInitialState( ProductionBuilding building )
    {
      state.id          = GameMB.StateService.GetUniqueId();
      state.workId      = building.Id;
      state.arrivalTime = GameMB.GameTime;
    }

    private void SetUpModel() { model = MB.Settings.GetCart( state.model ); }

    private void SetUpRole( CartRole role ) { this.role = role; }

    /// <summary>
    /// A BlightFighter uses the building's id as its post id; an unknown type throws, naming the
    /// type.
    /// </summary>
    private CartRole CreateNewRole( ProductionBuilding building )
    {
      switch ( model.type )
      {
        case CartType.Storage:
          return new ProductionStorageCart( this, building );
        case CartType.Hauler:
          return new HaulerCart( this, building );
        case CartType.BlightFighter:
          return new BlightFighterCart( this, building.Id );
        default:
          throw new NotImplementedException( model.type.ToString() );
      }
    }

    /// <summary>
    /// Fetches the saved role state by this cart's Id from the list matching the model type.
    /// </summary>
    private CartRole GetRoleFromState()
    {
      switch ( model.type )
      {
        case CartType.Storage:
          return new ProductionStorageCart( this, GameMB.StateService.Actors.storageCarts.GetById( Id ) );
        case CartType.Hauler:
          return new HaulerCart( this, GameMB.StateService.Actors.haulersCarts.GetById( Id ) );
        case CartType.BlightFighter:
          return new BlightFighterCart( this, GameMB.StateService.Actors.blightFightersCarts.GetById( Id ) );
        default:
          throw new NotImplementedException( model.type.ToString() );
      }
    }

    private void SetUpUpdates()
    {
      state.lastUpdate = GameMB.GameTime;
      // SlowUpdate ignores the tick value; OnGameReady runs it once with 0 when the game is ready.
      mainRoutine = MB.RXService.Interval( updateDelta, true ).Subscribe( SlowUpdate );
      CallWhenGameReady( OnGameReady );
    }

    private void OnGameReady() { SlowUpdate( 0 ); }

    private void SlowUpdate( long delta )
    {
      UpdateSpeed();
      UpdateState();

      state.lastUpdate = GameMB.GameTime;
    }

    /// <summary>
    /// When ready, the role is asked for a task. If it took one, any trip home is cancelled. If it
    /// is still idle and not already heading home, it drives back to the workplace.
    /// </summary>
    private void UpdateState()
    {
      if ( !IsReadyForTasks() )
        return;

      if ( DebugModes.Assertions )
        Assert.IsTrue( state.carriedGood.IsNone(),
                       $"{this} is Idle but it still caries {state.carriedGood} with him" );

      role.LookForNewTask();

      if ( !IsReadyForTasks() )
        CancleIdling();

      if ( IsReadyForTasks() && !IsIdling() )
        ReturnToBuilding();
    }

    public void ReturnToBuilding()
    {
      // PrepareIdleToken asserts that no token exists, so this must not be called while a trip
      // home is already pending.
      PrepareIdleToken();
      role.GoTo( GetWorkplace(), AnimHookType.Cart, idleCancellationToken ).Forget();
    }

    public bool IsReadyForTasks() { return state.isAlive && IsNotConfused() && role.IsReadyForTask(); }

    private void UpdateSpeed() { navAgent.speed = GameMB.RoadsService.GetSpeedFor( this ); }

    public Building         GetWorkplace()           { return GameMB.BuildingsService.GetBuilding( state.workId ); }
    public ProfessionModel  GetWorkplaceProfession() { return GetWorkplace().BuildingModel.Profession; }

    private void PrepareIdleToken()
    {
      Assert.IsNull( idleCancellationToken );
      idleCancellationToken = new CancellationTokenSource();
    }

    /// <summary>
    /// Only this clears the token, so after arriving home the cart starts no new trip until a task
    /// cancels the idle state.
    /// </summary>
    private void CancleIdling()
    {
      idleCancellationToken?.Cancel();
      idleCancellationToken = null;
    }

    private bool IsIdling() { return idleCancellationToken != null; }
    
    public override float GetSpeedFactor() { return 1f; }

    /// <summary>
    /// The duration argument is forwarded to DieAsync.
    /// </summary>
    public void Die( bool showDying = true, float duration = 25f, SoundModel extraSound = null )
    {
      if ( !state.isAlive )
        return;

      DieAsync( showDying, duration, extraSound ).Forget();
    }

    /// <summary>
    /// isAlive is cleared before awaiting, so repeat calls return early and IsReadyForTasks turns
    /// false.
    /// </summary>
    public async UniTask DieAsync( bool showDying = true, float duration = 25f, SoundModel extraSound = null )
    {
      if ( !state.isAlive )
        return;

      Log.Info( $"{this} will die" );

      state.isAlive = false;
      await MakeLastBreath( showDying, duration, extraSound );
    }

    /// <summary>
    /// Updates stop before the role is disposed, so no tick reaches a disposed role. After one
    /// yielded frame the cart unregisters, and the GameObject is destroyed after duration seconds
    /// (25 by default).
    /// </summary>
    private async UniTask MakeLastBreath( bool showDying, float duration, SoundModel sound )
    {
      mainRoutine.Dispose();
      role.Dispose();

      navAgent.isStopped = true;

      view.ShowDying( showDying, sound );

      await Tasks.Yield( GetDestroyToken() );
      GameMB.CartsService.Unregister( this );
      GameMB.StateService.Unregister( state );

      Destroy( gameObject, duration );
    }

    protected override void OnPicked() { CartPanel.Instance.Show( this ); }

    /// <summary>
    /// Null-conditional because the object can be disabled before SetUpUpdates has run.
    /// </summary>
    private void OnDisable() { mainRoutine?.Dispose(); }

    public void ShowPicked() { view.ShowPicked( state.isAlive ); }

    public void ShowCarriedGood()  { cargoContainer.SetActive( true ); }
    public void HideCarriedGood() { cargoContainer.SetActive( false ); }
  }

  [Serializable]
  public class CartState : ActorState
  {
    /// <summary>
    /// Model name that SetUpModel passes to Settings.GetCart.
    /// </summary>
    public string model;
  }
}
