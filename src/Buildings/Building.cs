using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Services.Monitors;
using UniRx;
using UnityEngine;

namespace Rendania.Buildings
{
  /// <summary>
  /// A building standing in the game scene, made from its model and kept in its state. Placed, it is a
  /// construction site until the builders have brought its goods and built it, then it is finished.
  /// </summary>
  public abstract class Building : GameMB, IBroadcaster
  {
    const float FinishedRefundRate = 0.5f;

    readonly ReactiveProperty<bool> isRemoved = new ReactiveProperty<bool>();
    readonly ReactiveProperty<bool> isSleeping = new ReactiveProperty<bool>();
    UniTaskCompletionSource<bool> placing;
    IDisposable followPointer;
    BuildingBlight blight;

    public BuildingView view;

    public abstract BuildingModel BuildingModel { get; }
    public abstract BuildingState BuildingState { get; }

    public int Id => BuildingState.id;
    public string ModelName => BuildingModel.Name;
    public string DisplayName => BuildingModel.displayName.Text;
    public BuildingView BuildingView => view;
    public IReadOnlyReactiveProperty<bool> IsRemoved => isRemoved;
    public IReadOnlyReactiveProperty<bool> IsSleeping => isSleeping;

    public Vector2Int Field => transform.position.ToGrid();
    public Vector2Int Size => BuildingModel.size;
    public Vector3 Center => transform.position + new Vector3(BuildingModel.size.x / 2f, 0f, BuildingModel.size.y / 2f);

    /// <summary>
    /// A quarter turn for each turn the player gave it while putting it down.
    /// </summary>
    public Quaternion Rotation => Quaternion.Euler(0f, BuildingState.rotation * 90f, 0f);

    /// <summary>
    /// Before the middle of the building's front row of fields, the front turned with the building.
    /// </summary>
    public Vector3 Entrance => Center + Rotation * new Vector3(0f, 0f, -BuildingModel.size.y / 2f - 0.5f);
    public Vector2 EntranceCenter => new Vector2(Entrance.x, Entrance.z);

    public bool HasUpgrades => false;
    public virtual UpgradableBuildingState UpgradableState => null;

    /// <summary>
    /// Every kind keeps its model and state in fields of its own types.
    /// </summary>
    public abstract void SetUp(BuildingModel model, BuildingState state);

    public bool IsSame(object other) => ReferenceEquals(this, other);

    /// <summary>
    /// The place for the animation in the building, each of its places in turn where it has a positioner;
    /// its entrance where it has none.
    /// </summary>
    public Pose GetHookFor(AnimHookType type)
    {
      var hook = GetComponentsInChildren<AnimationHook>().FirstOrDefault(h => h.type == type)?.transform;
      var positioner = GetComponent<VillagersPositioner>();
      if (positioner != null)
        hook = positioner.GetHookFor(type, hook);
      return hook != null ? new Pose(hook.position, hook.rotation) : new Pose(Entrance, transform.rotation);
    }

    public BuildingBlight GetBuildingBlight() => blight ??= new BuildingBlight(this);

    public void SwitchSleep(bool sleep)
    {
      BuildingState.isSleeping = sleep;
      isSleeping.Value = sleep;
    }

    #region Placing

    /// <summary>
    /// The building follows the pointer until the player puts it down on fields where it fits.
    /// </summary>
    public UniTask<bool> StartPlacing()
    {
      placing = new UniTaskCompletionSource<bool>();
      followPointer = RXService.EveryUpdate().Subscribe(FollowPointer).AddTo(this);
      return placing.Task;
    }

    void FollowPointer()
    {
      transform.position = GameInputService.PointerRoundedPosition.Value;
      if (InputService.WasTriggered(InputConfig.BuildingRotation))
        Rotate();
      if (InputService.WasTriggered(InputService.Config.UI.Click) && MapService.CanPlaceOnGrid(BuildingModel, Field))
      {
        followPointer.Dispose();
        placing.TrySetResult(true);
      }
    }

    void Rotate()
    {
      BuildingState.rotation = (BuildingState.rotation + 1) % 4;
      view.transform.localRotation = Rotation;
    }

    public void ManualPlacingFinished() => Place(transform.position);

    /// <summary>
    /// Leaves its fields and takes those where the player puts it down; cancelled, it goes back where it stood.
    /// </summary>
    public async UniTask<bool> Move()
    {
      var rotation = BuildingState.rotation;
      MapService.Remove(this);
      var cancel = InputService.OnCancel.Subscribe(_ => CancelPlacing());
      var placed = await StartPlacing();
      cancel.Dispose();
      if (!placed)
      {
        transform.position = BuildingState.position;
        BuildingState.rotation = rotation;
        view.transform.localRotation = Rotation;
      }
      BuildingState.position = transform.position;
      MapService.Place(this, Field, BuildingModel.size);
      if (placed)
        GameBlackboardService.BuildingMoveFinished.OnNext(this);
      return placed;
    }

    void CancelPlacing()
    {
      followPointer.Dispose();
      placing.TrySetResult(false);
    }

    /// <summary>
    /// Takes its fields of the map and starts as a construction site, or finished where nothing has
    /// to be built.
    /// </summary>
    public void Place(Vector3 position)
    {
      var completed = BuildingState.finished;
      transform.position = position;
      BuildingState.position = position;
      StateService.Buildings.all.Add(BuildingState);
      Restore();
      if (completed)
        ReceivePerks();
    }

    /// <summary>
    /// Back in the scene from its state.
    /// </summary>
    public void Restore()
    {
      transform.position = BuildingState.position;
      view.transform.localRotation = Rotation;
      isSleeping.Value = BuildingState.isSleeping;
      MapService.Place(this, Field, BuildingModel.size);
      BuildingsService.Register(this);
      if (!BuildingState.finished && !BuildingModel.RequiresConstruction)
        Finish();
      else if (BuildingState.finished)
        OnFinished();
    }

    #endregion

    #region Construction

    public bool AllGoodsDelivered() => BuildingState.deliveredGoods.IsFull();

    public void Deliver(Good good)
    {
      BuildingState.deliveredGoods.Add(good);
      BuildingState.deliveredGoods.UnreserveSpace(good);
    }

    /// <summary>
    /// The builders inside build it at the construction speed of the model, once all its goods are there.
    /// </summary>
    void Update()
    {
      if (BuildingState.finished)
        OnUpdate();
      else if (AllGoodsDelivered() && BuildingState.villagersInside > 0)
        Build();
    }

    /// <summary>
    /// Every frame of the finished building.
    /// </summary>
    protected virtual void OnUpdate()
    {
    }

    void Build()
    {
      BuildingState.buildingProgress += BuildingModel.constructionPerSec * EffectsService.GetConstructionRate() * BuildingState.villagersInside * Time.deltaTime;
      if (BuildingState.buildingProgress >= 1f)
        Finish();
    }

    void Finish()
    {
      BuildingState.buildingProgress = 1f;
      BuildingState.finished = true;
      BuildingsService.Register(this);
      ReceivePerks();
      OnFinished();
      Log.Info($"[Buildings] {this} finished");
      GameBlackboardService.BuildingFinished.OnNext(this);
    }

    /// <summary>
    /// A building finished since the effects gave perks to its kind gets them too.
    /// </summary>
    void ReceivePerks() => EffectsService.GetPerksFor(BuildingModel)?.ForEach(perk => Settings.GetBuildingPerk(perk).Apply(this));

    /// <summary>
    /// What a kind sets up once the building stands finished.
    /// </summary>
    protected virtual void OnFinished()
    {
    }

    #endregion

    /// <summary>
    /// Leaves the map for good; with a refund, the goods delivered to it go back to the storage: all of them from
    /// a construction site, from a finished building the part that the effects' refund rate gives.
    /// </summary>
    public void Remove(bool refund)
    {
      if (isRemoved.Value)
        return;

      if (refund)
        Refund(EffectsService.GetBuildingRefundRate(BuildingState.finished ? FinishedRefundRate : 1f));

      OnRemoved();
      isRemoved.Value = true;
      StateService.Buildings.all.Remove(BuildingState);
      MapService.Remove(this);
      BuildingsService.Unregister(this);
      Destroy(gameObject);
    }

    void Refund(float rate)
    {
      foreach (var pair in BuildingState.deliveredGoods.goods.ToList())
      {
        var amount = Mathf.FloorToInt(pair.Value * rate);
        if (amount > 0)
          StorageService.Store(new Good(pair.Key, amount), ModelName, Id, StorageOperationType.BuildingRemoval);
      }
    }

    protected virtual void OnRemoved()
    {
    }

    /// <summary>
    /// A news of the building shows it.
    /// </summary>
    public void Broadcast() => GameInputService.Focus(this, true);

    public override string ToString() => $"[{Id}] {ModelName}";
  }
}
