using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// A row of a popup's list: its text, and a button when the row offers something to do
    /// </summary>
    public class ActionSlot : MB
    {
        [SerializeField] TMP_Text text;
        [SerializeField] Button button;
        [SerializeField] TMP_Text label;

        Action callback;

        void Start() => button.AddCallback(() => callback?.Invoke());

        public void SetUp(string text, string label = null, bool interactable = false, Action callback = null)
        {
            this.text.text = text;
            this.label.text = label;
            this.callback = callback;
            button.SetActive(callback != null);
            button.interactable = interactable;
        }

        void EditorSetUp()
        {
            EnsureComponent(text, out text, "Text");
            EnsureComponent(button, out button, "Button");
            EnsureComponent(label, out label, "Button/Label");
        }
    }
}
