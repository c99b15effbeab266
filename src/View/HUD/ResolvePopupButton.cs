/*
 * Forwards clicks on its button to the blackboard's ResolvePopupRequested stream. Opening the
 * popup is up to whatever listens on that stream.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
  public class ResolvePopupButton : GameMB
  {
    [SerializeField]
    Button button;

    void Start()
    {
      StartButton();
    }

    private void StartButton()
    {
      button.onClick.AddListener(ShowPopup);
    }

    private void ShowPopup()
    {
      GameBlackboardService.ResolvePopupRequested.OnNext();
    }

    void EditorSetUp()
    {
      EnsureComponent(ref button);
    }
  }
}
