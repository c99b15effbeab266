/*
 * Lists the non-hidden perks whose effect has an impact on this building's model, one slot per
 * perk. The panel is unlocked only when the building is finished and at least one slot is active,
 * so it must be filled before its activation is decided.
 */
using System.Linq;
using Rendania.Model.State;
using Rendania.View;
using Rendania.View.HUD.Perks;
using UnityEngine;

namespace Rendania.Buildings.UI {
  public class BuildingEffectsPanel : GameMB {
    [SerializeField] ActivationLock activation;
    [SerializeField] System.Collections.Generic.List<PerkSlot> slots;
    [Header("Optional")]
    [SerializeField] EffectsPanelHeightManager heightManager;

    Building building;

    public void SetUp(Building building) {
      this.building = building;
      UpdateSlots();
      // Must follow UpdateSlots, because ShouldBeActive reads the slots' active state.
      SetUpActivation(building);
    }

    private void SetUpActivation(Building building) {
      activation.SwitchLock(this, !ShouldBeActive(building));
    }

    public bool ShouldBeActive(Building building) {
      return building.BuildingState.finished && slots.Any(s => s.ActiveSelf);
    }

    void UpdateSlots() {
      int i = 0;
      foreach (var perk in GameMB.StateService.Effects.perks.Values) {
        if (!ShouldDisplay(perk)) {
          continue;
        }
        this.GetOrCreate(slots, i++).SetUp(perk);
      }
      this.HideRest(slots, i);
      if (heightManager != null) {
        // The optional height manager gets the number of slots shown.
        heightManager.Resize(building, i);
      }
    }

    bool ShouldDisplay(PerkState perk) {
      // Looks up the effect settings by the perk's name.
      return !perk.hidden && MB.Settings.GetEffect(perk.name).HasImpactOn(building.BuildingModel);
    }

    protected virtual void EditorSetUp() {
      this.EnsureArray(slots, out slots);
      this.EnsureComponent(activation, out activation);
    }
  }
}
