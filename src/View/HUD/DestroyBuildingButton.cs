/*
 * Sends both clicks on the HUD button and the removal input binding to the same
 * building-destruction call on ModeService, so mouse and key do exactly the same thing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UniRx;
using Rendania.Services;

namespace Rendania.View.HUD
{
  public class DestroyBuildingButton : GameMB
  {
    [SerializeField]
    Button button;

    void Start()
    {
      SetUpButton();
      SetUpUpdate(UpdateInput);
    }

    private void SetUpButton()
    {
      button.OnClickAsObservable()
        .Subscribe(_ => ExecuteMode())
        .AddTo(this);
    }

    void UpdateInput()
    {
      if (InputService.WasTriggered(InputConfig.RemovalButton))
      {
        ExecuteMode();
      }
    }

    /// <summary>
    /// Both the click subscription and the per-frame input poll end up here.
    /// </summary>
    void ExecuteMode()
    {
      ModeService.BuildingDestructionButtonClicked();
    }
  }
}
