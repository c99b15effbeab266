/*
 * Shows a header and a percentage read from a supplied function, recomputing the number every
 * frame while the object is active.
 */
using System;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
    public class PercentageTooltip : GameMB
    {
        [SerializeField] TMP_Text headerText;
        [SerializeField] TMP_Text counterText;

        Func<float> percSource;


        public void Show(string header, Func<float> percSource)
        {
            headerText.text = header;
            Show(percSource);
        }
        
        public void Show(Func<float> percSource)
        {
            this.percSource = percSource;
            // Update is called here so the first visible frame already shows the value. percSource
            // must not be null.
            Update();
            SetActive(true);
        }

        void Update()
        {
            // P2 formats the value as a percent with two decimals, so 0.1234 shows as about
            // 12.34%, with spacing set by the current culture.
            counterText.text = percSource().ToString("P2");
        }

        public void Hide()
        {
            SetActive(false);
        }
        
        void EditorSetUp()
        {
            this.EnsureComponent(headerText, out headerText, "Header");
            this.EnsureComponent(counterText, out counterText, "Counter");
            SetActive(false);
        }
    }
}
