/*
 * Each frame, the fire bar mirrors the hearths. Its material shows whether the first hearth is
 * using fire, and its fill shows the average fraction of burn time left across all hearths. It
 * does nothing while there are no hearths.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using Rendania.Buildings;

namespace Rendania.View.HUD
{
  public class GlobalFireIndicator : GameMB
  {
    [SerializeField]
    Image fireBar;
    [SerializeField]
    Image fireBarBg;
    [SerializeField]
    Material enabledMaterial;
    [SerializeField]
    Material disabledMaterial;

    private void Update()
    {
      // First() and Average() throw on an empty collection, so this guard must run before both.
      if (BuildingsService.Hearths.Count == 0) return;

      UpdateMaterials();
      UpdateEBar();
    }

    void UpdateMaterials()
    {
      var fire = BuildingsService.Hearths.Values.First().state.isUsingFire;
      SetMaterials(fire ? enabledMaterial : disabledMaterial);
    }

    void UpdateEBar()
    {
      // For example, two hearths at 30 of 60 and 60 of 60 give (0.5 + 1) / 2 = 0.75 fill.
      fireBar.fillAmount = BuildingsService.Hearths.Values
        .Average(h => h.state.burningTimeLeft / h.model.maxBurningTime);
    }

    void SetMaterials(Material material)
    {
      fireBar.material = material;
      fireBarBg.material = material;
    }

    private void EditorSetUp()
    {
      EnsureComponent(ref fireBar, "Mask/ProgressImage");
      EnsureComponent(ref fireBarBg, "Mask/BG");
    }
  }
}
