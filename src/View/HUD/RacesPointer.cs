/*
 * Cursor-following badge for the race picked on the blackboard. Every LateUpdate it hides its
 * content when no race is picked. Otherwise it copies the race icon and free-worker count, moves
 * the content to the mouse position and shows it.
 */
using Rendania.Model;
using Rendania.Services;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using TMPro;

namespace Rendania.View.HUD
{
    public class RacesPointer : GameMB
    {
        [SerializeField] private Image icon;
        [SerializeField] private TMP_Text counter;
        [SerializeField] private RectTransform rect;
        [SerializeField] private RectTransform content;

        public ReactiveProperty<RaceModel> PickedRace => GameBlackboardService.PickedRace;

        private void LateUpdate()
        {
            // Checked every frame, so clearing the picked race hides the badge on that same frame.
            if (PickedRace.Value == null)
            {
                Hide();
                return;
            }

            UpdateRaceData();
            UpdatePosition();
            Show();
        }

        private void UpdateRaceData()
        {
            icon.sprite = PickedRace.Value.icon;
            counter.text = VillagersService.GetDefaultProfessionAmount(PickedRace.Value.Name).ToString();
        }

        private void UpdatePosition()
        {
            // The screen-space mouse position is converted into the HUD canvas through the overlay
            // camera, so the badge lines up with the cursor.
            content.position = GameController.OverlayCamera.ScreenToCanvasPos(
                GameController.HUD, InputService.MousePosition);
        }

        private void Show()
        {
            content.SetActive(true);
        }

        private void Hide()
        {
            content.SetActive(false);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(rect, out rect);
            this.EnsureComponent(content, out content, "Content");
            this.EnsureComponent(icon, out icon, "Content/Icon");
            this.EnsureComponent(counter, out counter, "Content/Icon/Counter");

            Hide();
        }
    }
}
