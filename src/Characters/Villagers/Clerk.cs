/*
 * A villager role tied to an institution that fetches ingredients from main storage and carries
 * them to it. It chooses the active need with the lowest stock in the institution's own storage
 * that the institution can still take and main storage can supply. It locks that good in storage,
 * walks there, takes it, and carries it to the institution. The phase kept in ClerkState lets
 * Restore resume a trip partway. On cancellation the storage lock is released, or a carried good
 * is stored back as IngredientsReturn.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Services;
using UnityEngine.Assertions;

namespace Rendania.Characters.Villagers {

  public class Clerk : Role {

    public enum DeliveryPhase {
      None, GoingToStorage, GoingToInstitution
    }

    ClerkState state;
    Institution institution;

    protected override ActorRoleState State => state;
    public DeliveryPhase Delivery { get => state.deliveryPhase; private set => state.deliveryPhase = value; }

    /// <summary>
    /// A new clerk registers its state and joins the given institution at the given workplace slot.
    /// </summary>
    public Clerk(
      Villager villager,
      string profession,
      int institutionId,
      int workplaceIndex
    ) : base(villager) {
      state = new ClerkState(villager.Id, profession);
      StateService.Register(state);
      JoinInstitution(BuildingsService.GetInstitution(institutionId), workplaceIndex);
    }

    /// <summary>
    /// The institution field is left unset here and is resolved from state.institution in Restore.
    /// </summary>
    public Clerk(Villager villager, ClerkState state) : base(villager) {
      this.state = state;
    }

    void JoinInstitution(Institution institution, int workplaceIndex) {
      this.institution = institution;
      state.institution = institution.Id;
      institution.Join(workplaceIndex, villager);
    }

    public override void LookForNewTask() {
      if (DebugModes.Assertions) {
        Assert.IsTrue(IsIdle());
      }

      if (!CanAnyIngredientBeDelivered()) {
        return;
      }

      ExecuteDelivery(GetBestGoodToObtain()).Forget();
    }

    public override void Restore() {
      base.Restore();
      institution = BuildingsService.GetInstitution(state.institution);

      if (Delivery > DeliveryPhase.None) {
        ExecuteDelivery(RestoreGood()).Forget();
      }
    }

    /// <summary>
    /// Until GoingToInstitution the good is still locked in storage and is read back by PeekLock.
    /// After that the villager is carrying it.
    /// </summary>
    Good RestoreGood() {
      if (Delivery >= DeliveryPhase.GoingToInstitution) {
        return CarriedGood;
      }
      return GetStorage().PeekLock(Id);
    }

    async UniTaskVoid ExecuteDelivery(Good good) {
      if (DebugModes.Assertions) {
        Assert.IsFalse(good.IsNone(), $"{this} is trying to deliver none as good");
      }
      await CollectRequiredGoods(good);
      await DeliverToInstitution(good);
    }

    /// <summary>
    /// Returns at once if the storage trip is already done. The lock is only taken when starting
    /// fresh, so a restored trip keeps its existing lock.
    /// </summary>
    async UniTask CollectRequiredGoods(Good good) {
      if (Delivery > DeliveryPhase.GoingToStorage) {
        return;
      }

      if (DebugModes.DeepLogs) {
        LogInfo($"{this} is going to storage for {good} to produce in {institution}");
      }
      try {
        if (Delivery < DeliveryPhase.GoingToStorage) {
          LockInMain(good, institution, StorageOperationType.BuildingGeneric);
        }

        Delivery = DeliveryPhase.GoingToStorage;
        await GoToNearestStorage(Token);
        if (DebugModes.DeepLogs) {
          LogInfo($"{this} obtained {good} for  {institution}");
        }
      } catch (OperationCanceledException) {
        if (DebugModes.DeepLogs) {
          LogInfo($"{this} breaked going to storage for {good} to produce in {institution}");
        }
        ReleaseGood(institution, StorageOperationType.IngredientsReturn);
        throw;
      }
    }

    /// <summary>
    /// The good is only taken from main storage if the clerk is not already carrying it. On
    /// cancellation it goes back to storage rather than to the institution.
    /// </summary>
    async UniTask DeliverToInstitution(Good good) {
      if (DebugModes.DeepLogs) {
        LogInfo($"{this} is going to {institution} with {good}");
      }
      try {
        if (Delivery < DeliveryPhase.GoingToInstitution) {
          SetCarriedGood(TakeFromMain());
        }
        Delivery = DeliveryPhase.GoingToInstitution;

        await GoTo(institution, Token);
        institution.Store(good);

        DisposeCarriedGood();
        Delivery = DeliveryPhase.None;
      } catch (OperationCanceledException) {
        if (DebugModes.DeepLogs) {
          LogInfo($"{this} breaked while going to {institution} with {good}");
        }
        StorageService.Store(good, StorageOperationType.IngredientsReturn);
        DisposeCarriedGood();
        throw;
      }
    }

    /// <summary>
    /// Uses the same availability checks as GetBestGoodToObtain, so a true result means that method
    /// will find a good.
    /// </summary>
    bool CanAnyIngredientBeDelivered() {
      foreach (var need in institution.needsCache.Values) {
        if (need.isActive && institution.CanStoreIngredient(need.good.name) && GetStorage().IsAvailable(need.good)) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Example: two eligible active needs with 4 and 1 units in the institution's storage; the one
    /// with 1 wins. The chosen amount is capped by GetMaxAmountOf against the institution's
    /// remaining room.
    /// </summary>
    Good GetBestGoodToObtain() {
      var amount = int.MaxValue;
      var good = new Good();
      foreach (var need in institution.needsCache.Values) {
        if (need.isActive) {
          var storageLeft = institution.storage.GetAmount(need.good.name);
          if (institution.CanStoreIngredient(need.good.name) && GetStorage().IsAvailable(need.good) && storageLeft < amount) {
            good = need.good;
            amount = storageLeft;
          }
        }
      }

      if (DebugModes.Assertions) {
        Assert.IsTrue(institution.GetMaxAmountToStore(good.name) > 0, $"{this} is trying to store {good.name} but there is no more place for it!");
      }

      return new Good(
        good.name,
        GetMaxAmountOf(good, institution.GetMaxAmountToStore(good.name))
      );
    }

    /// <summary>
    /// Stops the current action, calls Release, and clears the saved institution id.
    /// </summary>
    public void ReactToRemovedInstitution() {
      StopCurrentAction();
      Release();
      state.institution = 0;
    }

    public override void Dispose() {
      CancelCurrentAsyncAction();
      LeaveInstitution();
      StateService.Unregister(state);
    }

    public override void OnActionCancelled() {
      Delivery = DeliveryPhase.None;
    }

    /// <summary>
    /// The null-conditional covers a clerk disposed before JoinInstitution or Restore set the
    /// institution.
    /// </summary>
    void LeaveInstitution() {
      institution?.Leave(villager);
      state.institution = 0;
    }

    protected override bool IsIdle() {
      return Delivery == DeliveryPhase.None;
    }

    public override string GetState() {
      return JSON.ToJson(state);
    }

  }

}
