/*
 * One speed button. Clicking requests this slot's time scale as a user change. Every time-change
 * event highlights the slot whose scale equals the current one and unhighlights the rest, and the
 * slot's sound plays only for user-driven changes.
 */
using Rendania.Model;
using Rendania.Model.Sound;
using Rendania.Services;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using TMPro;

namespace Rendania.View.HUD
{
    public class TimeScaleSlot : GameMB
    {
        [SerializeField] private TMP_Text counter;
        [SerializeField] private Button button;
        [SerializeField] private float timeScale;
        [SerializeField] private SoundRef sound;
        [SerializeField] private UIHighlight highlight;

        public float Scale => timeScale;

        private void Start()
        {
            button.onClick.AddListener(OnClick);
            // Starts unhighlighted; the slot matching the current speed is only highlighted when
            // the first change event arrives.
            UnPick();
            TimeScaleService.OnTimeChanged.Subscribe(OnTimeChanged).AddTo(this);
        }

        private void OnTimeChanged(bool userBased)
        {
            // Exact float equality: a scale set elsewhere lights this slot only if it equals the
            // inspector value exactly.
            if (TimeScaleService.Scale.Value == timeScale)
            {
                Pick(userBased);
                return;
            }

            UnPick();
        }

        private void OnClick()
        {
            TimeScaleService.Change(timeScale, true);
        }

        public void Pick(bool userBased)
        {
            highlight.Highlight();

            if (userBased)
                SoundsManager.PlaySoundEffect(sound.GetNext());
        }

        public void UnPick()
        {
            highlight.Unhighlight();
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(counter, out counter, "Desc");
            this.EnsureComponent(highlight, out highlight, "Highlight");
        }
    }
}
