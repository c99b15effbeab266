/*
 * Shows an integer in a text label and rewrites the text only when the value differs from the last
 * one set.
 */
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
    public class CounterInt : MB
    {
        [SerializeField] TMP_Text text;

        /// <summary>
        /// Starts at int.MinValue so that the first Set with any other value writes the label.
        /// </summary>
        int current = int.MinValue;


        public void Set(int amount)
        {
            if (current == amount)
                return;

            text.text = amount.ToString();
            current = amount;
        }

        void Reset()
        {
            this.EnsureComponent(text, out text);
        }
    }
}
