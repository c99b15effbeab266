/*
 * Popup opened by a request that carries a completion source for the requester to wait on. Retry
 * saves game, world and meta state in that order. It completes with true only if all three saves
 * succeed. Otherwise it logs the error and stays open. Menu completes with false and loads the
 * menu.
 */
using Cysharp.Threading.Tasks;
using Rendania.View;
using Rendania.View.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Controller {

public class SaveIOErrorPopup : Popup {

    [SerializeField] Button menuButton;
    [SerializeField] Button retryButton;

    UniTaskCompletionSource<bool> task;


    protected override void Start() {

        base.Start();
        PrepareForEvents();
        StartButtons();

    }
    
    
    void StartButtons() {

        menuButton.AddCallback(OnMenuButtonClicked);
        retryButton.AddCallback(OnRetryButtonClicked);
        
    }


    void PrepareForEvents() {

        MB.BlackboardService.OnSaveIOErrorPopupRequested.Subscribe(Show).AddTo(this);

    }


    void Show(UniTaskCompletionSource<bool> task) {
        this.task = task;
        AnimateShow();
    }


    void OnMenuButtonClicked() {
        Hide();
        SetResult(false);
        MB.Controller.LoadMenu().Forget();
    }


    void OnRetryButtonClicked() {
        // The button is disabled during the attempt and re-enabled in finally, whether or not the
        // saves succeed.
        retryButton.interactable = false;
        try {
            GameMB.StateService.SaveState();
            MB.WorldStateService.SaveState();
            MB.MetaStateService.SaveState();
            Hide();
            SetResult(true);
        } catch (System.Exception e) {
            Log.Exception(e);
        } finally {
            retryButton.interactable = true;
        }
    }


    void SetResult(bool hasBeenResolved) {
        // TrySetResult does nothing if the source has already completed.
        task.TrySetResult(hasBeenResolved);
        task = null;
    }


    protected override GameObject GetMainParent() {
        return content.gameObject;
    }
    
    
    protected override void EditorSetUp() {

        base.EditorSetUp();

        this.EnsureComponent(menuButton, out menuButton, "Content/MenuButton");
        this.EnsureComponent(retryButton, out retryButton, "Content/RetryButton");


    }
    
    
}

}
