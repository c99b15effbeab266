/*
 * Shows the pause label exactly when the time scale is zero, and only subscribes to scale changes
 * once the game reports it is ready.
 */
using UnityEngine;
using UniRx;
using TMPro;

using System;
using Rendania.Controller;
using System.Runtime.CompilerServices;

namespace Rendania.View.HUD
{
    public class TimeScalePanel : GameMB
    {
        [SerializeField] TMP_Text pauseText;

        private void Start()
        {
            CallWhenGameReady(SetUp);
        }

        private void SetUp()
        {
            TimeScaleService.Scale.Subscribe(UpdatePauseText).AddTo(this);
        }

        private void UpdatePauseText(float speed)
        {
            // Exact comparison: any nonzero scale, however small, hides the label.
            pauseText.SetActive(speed == 0f);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(pauseText, out pauseText, "PauseText");
        }
    }
}
