/*
 * Fills the fuel slots from the goods service once loading finishes, and shows its content only
 * while fire mode is on. The button only forwards clicks to ModeService. The panel reacts to the
 * FireMode stream rather than toggling itself.
 */
using Rendania.Services;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UniRx;

namespace Rendania.View.HUD
{
  public class FirePanel : GameMB
  {
    [SerializeField]
    FuelButton[] slots;

    [SerializeField]
    Button button;
    [SerializeField]
    GameObject content;

    void Start()
    {
      GameServices.AddLoadingCallback(SetUp);
      SubscribeForMode();
    }

    private void SubscribeForMode()
    {
      // The two filtered subscriptions split FireMode: each true shows the content and each false
      // hides it.
      ModeService.FireMode.Where(isOn => isOn).Subscribe(_ => OnModeStart()).AddTo(this);
      ModeService.FireMode.Where(isOn => !isOn).Subscribe(_ => OnModeEnd()).AddTo(this);
    }

    void SetUp()
    {
      SetUpSlots();
      SetUpButton();
    }

    void SetUpSlots()
    {
      if (DebugModes.Assertions)
        Assert.IsTrue(slots.Length >= GoodsService.Fuels.Length, $"Not enough fuel buttons {slots.Length} to contain {GoodsService.Fuels.Length} fuels");

      // The first Fuels.Length slots each get a fuel in order, and the rest are hidden. For
      // example, 5 slots and 3 fuels show slots 0–2 and hide slots 3–4.
      for (int i = 0; i < GoodsService.Fuels.Length; i++)
      {
        slots[i].Show(GoodsService.Fuels[i]);
      }
      for (int i = GoodsService.Fuels.Length; i < slots.Length; i++)
      {
        slots[i].Hide();
      }
    }

    void SetUpButton()
    {
      button.onClick.AddListener(ModeService.FireButtonClicked);
    }

    void OnModeStart()
    {
      SwitchPreview(true);
    }

    void OnModeEnd()
    {
      SwitchPreview(false);
    }

    private void SwitchPreview(bool isOn)
    {
      content.SetActive(isOn);
    }

    void EditorSetUp()
    {
      EnsureComponent(ref button, "FireIndicator");
      EnsureComponent(ref content, "FireContent");
      EnsureArray(ref slots);
      // Content starts hidden, so it appears only after FireMode emits true.
      content.SetActive(false);
    }
  }
}
