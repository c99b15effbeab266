/*
 * Sets its RectTransform's anchored Y to one of two serialized values, depending on whether the
 * device reports a narrow screen. The choice is made again each time the resolution setting emits.
 */
using UniRx;
using UnityEngine;

namespace Rendania.View.HUD
{
    public class NarrowScreenUIPositioner : MB
    {
        [Header("Positions")]
        [SerializeField] private float regularYPos = -20f;
        [SerializeField] private float narrowScreensYPos = -145f;

        private void Start()
        {
            ClientPrefsService.Resolution
                .Subscribe(_ => StartPosition())
                .AddTo(this);
        }

        private void StartPosition()
        {
            RectTransform.SetAnchoredY(DeviceService.IsNarrowScreen() ? narrowScreensYPos : regularYPos);
        }
    }
}
