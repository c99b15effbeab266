/*
 * Runs a cart role that burns blight cysts. When it is time to fight, free cysts exist and storage
 * holds the post's fuel, the cart picks the nearest building blight with free cysts. It then runs
 * one async sequence: lock fuel, drive to a hydrant, drive to the cyst, wait for activation, burn,
 * and consume the fuel. Progress is saved in the state's fightingPhase, and each step returns
 * early once the phase has passed it, so Restore can resume a saved fight mid-way. Cancellation
 * from a removed target building, cyst deactivation or disposal unwinds locks, subscriptions and
 * animation flags, then rethrows.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Services;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Characters.Carts
{
  public class BlightFighterCart : CartRole
  {
    /// <summary>
    /// Serialized progress; the new-cart constructor registers it with StateService, while the
    /// restore constructor takes it as given and does not register it again.
    /// </summary>
    private BlightFighterCartState state;
    private BlightPost             post;

    /// <summary>
    /// Watches IsRemoved of whichever building the cart is currently heading to;
    /// PrepareForBuildingRemoval replaces it, so at most one building is watched at a time.
    /// </summary>
    private IDisposable buildingRemovedEvent;
    /// <summary>
    /// Subscription to cyst deactivation, held for the role's lifetime and disposed in Dispose.
    /// </summary>
    private IDisposable routine;

    protected override ActorRoleState State => state;

    /// <summary>
    /// The step methods compare phases with &gt;, so the enum values must keep rising in the order
    /// the fight runs.
    /// </summary>
    public FightingPhase Fighting { get => state.fightingPhase; set => state.fightingPhase = value; }

    public float WorkStartTime => state.workStartTime;
    public float WorkEndTime   => state.workEndTime;

    private BlightConfig Config => Settings.blightConfig;

    /// <summary>
    /// Used for a freshly created cart: builds state for the cart id and joins the post, which
    /// writes state.post before the state is registered.
    /// </summary>
    public BlightFighterCart( Cart cart, int postId )
      : base( cart )
    {
      state = new BlightFighterCartState( cart.Id );
      JoinBlightPost( BuildingsService.GetBlightPost( postId ) );

      StateService.Register( state );
      SubscribeForSeasonChange();
    }

    private void SubscribeForSeasonChange()
    {
      routine = BlightService.OnCystsDeactivation.Subscribe( OnCystsDeactivation );
    }

    /// <summary>
    /// Used when loading: the post is not resolved here; Restore looks it up again from state.post.
    /// </summary>
    public BlightFighterCart( Cart cart, BlightFighterCartState state )
      : base( cart )
    {
      this.state = state;
      SubscribeForSeasonChange();
    }

    private void JoinBlightPost( BlightPost post )
    {
      this.post  = post;
      state.post = post.Id;
      post.AddCart( Id );
    }

        #region Current task
    /// <summary>
    /// Only ever starts a fight; if ShouldFight is false the role stays idle and Cart.UpdateState
    /// sends the cart back to its building.
    /// </summary>
    public override void LookForNewTask()
    {
      if ( DebugModes.Assertions )
      {
        Assert.IsTrue( IsIdle() );
        Assert.IsTrue( CarriedGood.IsNone() );
      }

      if ( ShouldFight() )
      {
        ExecuteFight( FindBestTarget() ).Forget();
        return;
      }
    }

    /// <summary>
    /// A saved phase above None resumes the fight on the saved target; ExecuteFight skips locking a
    /// cyst again because the phase is not None.
    /// </summary>
    public override void Restore()
    {
      base.Restore();

      post = BuildingsService.GetBlightPost( state.post );

      if ( Fighting > FightingPhase.None )
        ExecuteFight( RestoreBuildingBlight() ).Forget();
    }

    private BuildingBlight RestoreBuildingBlight()
    {
      return BuildingsService.GetBuilding( state.targetBuilding ).GetBuildingBlight();
    }

    private bool ShouldFight() { return IsTimeToFigt() && AnyFreeCysts() && HasFuel(); }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so fighting is allowed either while cysts are active or
    /// late in Clearance. For example, with a 30 s preparation time and 20 s left before the season
    /// changes, carts already set out for fuel.
    /// </summary>
    private bool IsTimeToFigt()
    {
      return BlightService.AreCystsActive() ||
             CalendarService.Season == Season.Clearance &&
             CalendarService.GetTimeTillNextSeasonChange() < Config.blightFightersPreparationTime;
    }

    private bool AnyFreeCysts() { return BlightService.CountGlobalFreeCysts() > 0; }

    private bool HasFuel() { return GetStorage().IsAvailable( GetFuel() ); }

    private int GetFuelPerCyst() { return post.model.fuelPerCyst; }

    private Good GetFuel() { return new Good( Config.blightPostFuel.Name, GetFuelPerCyst() ); }

    /// <summary>
    /// Picks the building blight with free-to-burn cysts closest to the cart in straight-line
    /// distance; the result == null check accepts the first candidate. Returns null when no blight
    /// has free cysts.
    /// </summary>
    public BuildingBlight FindBestTarget()
    {
      BuildingBlight result = null;
      var            best   = float.MaxValue;

      foreach ( var blight in BuildingsService.BuildingsBlights )
      {
        if ( blight.GetFreeToBurnCysts() <= 0 )
          continue;

        var dist = Vector3.Distance( blight.Owner.Center, Position );
        if ( result == null || dist < best )
        {
          result = blight;
          best   = dist;
        }
      }

      return result;
    }

    /// <summary>
    /// PrepareForBuildingRemoval is armed for the target, replaced by the hydrant inside GoForFuel,
    /// then armed for the target again. Removal of either building therefore stops the action. The
    /// catch returns fuel still locked for this cart, drops the watch and the cyst lock, and
    /// rethrows.
    /// </summary>
    private async UniTaskVoid ExecuteFight( BuildingBlight blight )
    {
      LogInfo( $"{this} is going to {blight.Owner} in order to fight" );

      try
      {
        state.targetBuilding = blight.Id;
        PrepareForBuildingRemoval( blight.Owner );

        // Only a fresh fight locks a cyst; a resumed one already holds its lock from the saved
        // run.
        if ( Fighting == FightingPhase.None )
          RegisterForCleaning( blight );

        await GoForFuel();
        PrepareForBuildingRemoval( blight.Owner );
        await GoToCyst( blight );
        await WaitForFight( blight );
        await Fight( blight );
        // Fuel is taken from storage only after a completed burn; a cancellation before this point
        // returns it in the catch instead.
        RemoveFuel();

        UnregisterFromCleaning( blight );
        ReleaseBuildingRemoval();

        // Returning to None makes IsIdle true, so the next cart update can hand out a new task.
        Fighting = FightingPhase.None;
      }
      catch ( OperationCanceledException )
      {
        if ( GetStorage().HasLockedGoodFor( Id ) )
          ReleaseGood( post, StorageOperationType.IngredientsReturn );

        ReleaseBuildingRemoval();
        UnregisterFromCleaning( blight );

        throw;
      }
    }

    /// <summary>
    /// The fuel is locked only when starting from None, so a cart restored in GoingForFuel drives
    /// to the hydrant without locking twice. The hydrant is the one nearest the cart's current
    /// position.
    /// </summary>
    private async UniTask GoForFuel()
    {
      if ( Fighting > FightingPhase.GoingForFuel )
        return;

      var fuel    = GetFuel();
      var hydrant = BuildingsFinderService.FindNearestHydrant( cart.Position );

      try
      {
        if ( Fighting == FightingPhase.None )
          LockInMain( fuel, post, StorageOperationType.BuildingGeneric );

        Fighting = FightingPhase.GoingForFuel;
        PrepareForBuildingRemoval( hydrant );

        await GoTo( hydrant, Token );

        ReleaseBuildingRemoval();
      }
      catch ( OperationCanceledException )
      {
        if ( DebugModes.DeepLogs )
          LogInfo( $"{this} breaked going for fuel to {hydrant}" );

        ReleaseBuildingRemoval();

        throw;
      }
    }

    private void RemoveFuel() { TakeFromMain(); }

    /// <summary>
    /// Disposes the previous watch first; once IsRemoved emits true, StopCurrentAction runs. AddTo
    /// ties the subscription to the cart's lifetime.
    /// </summary>
    private void PrepareForBuildingRemoval( Building building )
    {
      ReleaseBuildingRemoval();
      buildingRemovedEvent = building.IsRemoved.Where( v => v ).Subscribe( StopCurrentAction ).AddTo( cart );
    }

    private void ReleaseBuildingRemoval()
    {
      buildingRemovedEvent?.Dispose();
      buildingRemovedEvent = null;
    }

    private void RegisterForCleaning( BuildingBlight blight ) { blight.LockCystFor( cart ); }

    private void UnregisterFromCleaning( BuildingBlight blight ) { blight.ReleaseCystFor( cart ); }

    /// <summary>
    /// The waiting animation flag is switched off on both the normal and the cancelled path.
    /// </summary>
    private async UniTask WaitForFight( BuildingBlight blight )
    {
      if ( Fighting > FightingPhase.Waiting )
        return;

      try
      {
        Fighting = FightingPhase.Waiting;
        ShowWaitingAnim();
        await Wait( GetPreparationTimeLeft(), Token );
        CleanUpAfterWaiting();
      }
      catch ( OperationCanceledException )
      {
        CleanUpAfterWaiting();
        LogInfo( $"{this} breaked going to the {blight}" );

        throw;
      }
    }

    private void ShowWaitingAnim() { View.Show( post.model.animWaitFlag, true ); }

    private void CleanUpAfterWaiting() { View.Show( post.model.animWaitFlag, false ); }

    /// <summary>
    /// If cysts are active outside a transition the wait is 0. During an activation transition it
    /// is the transition time left. Otherwise it is the time until the season change plus the
    /// transition duration, e.g. 20 s + 5 s = 25 s.
    /// </summary>
    private float GetPreparationTimeLeft()
    {
      if ( BlightService.AreCystsActive() && !BlightService.IsActivationTransition() )
        return 0f;

      if ( BlightService.IsActivationTransition() )
        return BlightService.GetTransitionTimeLeft();

      return CalendarService.GetTimeTillNextSeasonChange() + Config.transitionDuration;
    }

    private async UniTask GoToCyst( BuildingBlight blight )
    {
      if ( Fighting > FightingPhase.GoingToCyst )
        return;

      try
      {
        Fighting = FightingPhase.GoingToCyst;
        // Drives to the burn hook that the blight provides for this particular cart.
        await GoTo( blight.GetAnimHookToBurn( cart ), Token );
      }
      catch ( OperationCanceledException )
      {
        LogInfo( $"{this} breaked going to the {blight.Owner}" );

        throw;
      }
    }

    /// <summary>
    /// Has no phase guard, so a fight restored in the Fighting phase burns for the full time again.
    /// </summary>
    private async UniTask Fight( BuildingBlight blight )
    {
      try
      {
        Fighting = FightingPhase.Fighting;
        ShowFightingAnim();
        // Records GameTime-based start and end, exposed as WorkStartTime and WorkEndTime for
        // progress display.
        SetWorkingTime( GetBurningTime() );
        PlayFightingSound();

        await Wait( GetBurningTime(), Token );

        blight.CystBurned( cart );
        CleanUpAfterFighting();
      }
      catch ( OperationCanceledException )
      {
        CleanUpAfterFighting();

        throw;
      }
    }

    /// <summary>
    /// Base time per cyst plus the post's bonus, adjusted by EffectsService.
    /// </summary>
    private float GetBurningTime() { return EffectsService.GetCystBurningTime( post.model.timePerCyst + post.state.bonusBurningTime ); }

    private void PlayFightingSound()
    {
      SoundsManager.Play3DLoopedSoundEffect( Sounds.FlamethrowerLoop,
                                             cart.Position,
                                             ShouldStopFightingLoop );
    }

    /// <summary>
    /// The looped flamethrower sound stops once the cart is gone or the phase leaves Fighting,
    /// either after the burn or after cancellation.
    /// </summary>
    private bool ShouldStopFightingLoop()
    {
      return cart == null || cart.Destroyed || Fighting != FightingPhase.Fighting;
    }

    private void ShowFightingAnim() { View.Show( post.model.animFightFlag, true ); }

    private void CleanUpAfterFighting() { View.Show( post.model.animFightFlag, false ); }

    private void SetWorkingTime( float duration )
    {
      state.workStartTime = GameTime;
      state.workEndTime   = GameTime + duration;
    }

    protected override bool IsIdle() { return Fighting == FightingPhase.None; }

    /// <summary>
    /// Stops the running action and clears the saved post id.
    /// </summary>
    public void ReactToRemovedWorkplace()
    {
      StopCurrentAction();
      state.post = 0;
    }

    public override void OnActionCancelled() { Fighting = FightingPhase.None; }

        #endregion

        #region Lifecycle

    /// <summary>
    /// Cancels any running fight first, then leaves the post, drops the deactivation subscription
    /// and unregisters the state.
    /// </summary>
    public override void Dispose()
    {
      CancelCurrentAsyncAction();
      LeavePost();
      routine.Dispose();
      StateService.Unregister( state );
    }

    private void LeavePost()
    {
      // Setting post id 0 marks the role as belonging to no post.
      post?.RemoveCart( Id );
      state.post = 0;
    }

    #endregion

        #region Events

    /// <summary>
    /// Cancels a fight in any phase, including going for fuel or waiting, when cysts deactivate.
    /// </summary>
    private void OnCystsDeactivation() { if ( Fighting > FightingPhase.None ) StopCurrentAction(); }

        #endregion

    /// <summary>
    /// Maps the phase to a localized tooltip; None and any other value show the idling text.
    /// </summary>
    public override string GetStateDescription()
    {
      switch ( Fighting )
      {
        case FightingPhase.GoingForFuel:
          return GetText( "GameUI_ProductionSlot_Tooltip_MovingToHydrant_Desc" );
        case FightingPhase.GoingToCyst:
          return GetText( "GameUI_ProductionSlot_Tooltip_MovingToCyst_Desc" );
        case FightingPhase.Waiting:
          return GetText( "GameUI_ProductionSlot_Tooltip_WaitingForCyst_Desc" );
        case FightingPhase.Fighting:
          return GetText( "GameUI_ProductionSlot_Tooltip_FightingCyst_Desc" );
        default:
          return GetText( "GameUI_ProductionSlot_Tooltip_Idling_Desc" );
      }
    }

    public enum FightingPhase
    {
      None         = 0,
      GoingForFuel = 1,
      GoingToCyst  = 2,
      Waiting      = 3,
      Fighting     = 4
    }
  }

  /// <summary>
  /// Saved form of the role; the private JsonConstructor lets Newtonsoft.Json rebuild it on load.
  /// </summary>
  [Serializable]
  public class BlightFighterCartState : ActorRoleState
  {
    public int post;
    public int targetBuilding;

    public float             workStartTime;
    public float             workEndTime;
    /// <summary>
    /// Stored so that Restore knows which step to resume from.
    /// </summary>
    public BlightFighterCart.FightingPhase fightingPhase;

    [JsonConstructor]
    private BlightFighterCartState() { }

    public BlightFighterCartState( int id )
      : base( id ) { }
  }
}
