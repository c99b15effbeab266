/*
 * Shows an integer in a text label and resizes a background rect to fit the digit count. Calls
 * that repeat the current value do nothing.
 */
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
    public class CounterText : MB
    {
        [Header("Settings")]
        [SerializeField] int maxDigits = 4;
        [SerializeField] float xOffset = 10f;
        [SerializeField] float xPerChar = 1f;
        [SerializeField] RectTransform bg;
        [SerializeField] TMP_Text text;

        int current = int.MinValue;


        public void Set(int amount)
        {
            if (current == amount)
                return;

            text.text = amount.ToString();
            // Auto-sizing turns on only past maxDigits characters. With 4, "12345" shrinks to fit
            // but "-123" keeps its size.
            text.enableAutoSizing = text.text.Length > maxDigits;
            bg.SetWidth(xPerChar * GetResizeLenght() + xOffset);
            current = amount;
        }
        
        /// <summary>
        /// The length is clamped to 2..maxDigits. With the defaults, "7" counts as 2 and gives a
        /// width of 12, while "123456" counts as 4 and gives 14.
        /// </summary>
        int GetResizeLenght() => Mathf.Clamp(text.text.Length, 2, maxDigits);

        void EditorSetUp()
        {
            this.EnsureComponent(bg, out bg);
            this.EnsureComponent(text, out text, "Text");
        }
    }
}
