/*
 * Manages saving and its overlay. The canvas is enabled while the save service reports saving, an
 * interval drives autosaves, and a newly started game gets one save behind the loading screen.
 * Each save writes the game state, then the world state, then the meta state. A failed autosave
 * shows an IO error popup that locks time until the player resolves it.
 */
using Cysharp.Threading.Tasks;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Services;
using System;
using System.Threading;
using UniRx;
using UnityEngine;

namespace Rendania.View.HUD
{
    public class SavingBlend : GameMB
    {
        [SerializeField] private Canvas canvas;

        private bool isSaving;

        private void Start()
        {
            GameSaveService.IsSaving
                .Subscribe(SwitchBlend)
                .AddTo(this);

            RXService.Interval(Settings.autoSaveInterval, false)
                .Subscribe(_ => AutoSave().Forget())
                .AddTo(this);

            GameController.OnGameStarted
                .Where(isNew => isNew)
                .Subscribe(_ => ExecuteInitialSave())
                .AddTo(GetDestroyToken());
        }

        private void SwitchBlend(bool isOn)
        {
            canvas.enabled = isOn;
        }

        private async UniTaskVoid AutoSave()
        {
            if (TutorialService.IsActive()) return;
            // isSaving stops autosaves from overlapping when a save outlasts the interval. After
            // an exception it stays true, so autosaving remains blocked until the error popup
            // reports true.
            if (isSaving) return;

            try
            {
                isSaving = true;
                await StateService.SaveState();
                WorldStateService.SaveState();
                MetaStateService.SaveState();
                isSaving = false;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                ShowSaveIOErrorPopup().Forget();
            }
        }

        private async UniTaskVoid ShowSaveIOErrorPopup()
        {
            TimeScaleService.Lock(this);
            SwitchBlend(false);

            var source = new UniTaskCompletionSource<bool>();
            MB.BlackboardService.OnSaveIOErrorPopupRequested.OnNext(source);
            // On a false result the method returns with time still locked and isSaving still set.
            if (!await source.Task) return;

            isSaving = false;
            TimeScaleService.Release(this, true);
        }

        private void ExecuteInitialSave() => ExecuteInitialSaveAsync().Forget();

        private async UniTaskVoid ExecuteInitialSaveAsync()
        {
            Controller.ShowLoadingScreen(this);
            try
            {
                // Waits five frames before saving, and the wait is cancelled if this object is
                // destroyed. The finally block hides the loading screen even if saving throws.
                await Tasks.DelayFrame(5, GetDestroyToken());
                await StateService.SaveState();
                WorldStateService.SaveState();
                MetaStateService.SaveState();
            }
            finally
            {
                Controller.HideLoadingScreen(this);
            }
        }
        
        private void EditorSetUp()
        {
            this.EnsureComponent(canvas, out canvas);
        }
    }
}
