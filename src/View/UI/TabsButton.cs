/*
 * Shows or hides one content object and mirrors that state in the animator's "Picked" flag; SetUp
 * stores the click handler and starts the tab unpicked, and each click passes this button to that
 * handler so the caller can tell which tab was pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI
{
    public class TabsButton : MB
    {
        [SerializeField] Button         button;
        [SerializeField] Animator       animator;
        [SerializeField] GameObject     content;

        Action<TabsButton> onClick;

        public void Start() {
            button.AddCallback(OnClick);
        }

        /// <summary>
        /// Re-syncs the flag with the content's actual visibility whenever the object is enabled
        /// again.
        /// </summary>
        void OnEnable() {
            animator.SetBool("Picked", content.activeSelf);
        }

        public void SetUp(Action<TabsButton> onClick) {
            this.onClick = onClick;
            Unpick();
            SetActive(true);
        }

        public void Pick() {
            animator.SetBool("Picked", true);
            content.SetActive(true);
        }

        public void Unpick() {
            animator.SetBool("Picked", false);
            content.SetActive(false);
        }

        public void OnClick() {
            // Does nothing until SetUp has supplied a handler.
            onClick?.Invoke(this);
        }

        public void SetInteractable(bool interactable) {
            button.interactable = interactable;
        }

        void EditorSetUp() {
            this.EnsureComponent(button, out button, null, 0);
            this.EnsureComponent(animator, out animator, null, 0);
            // For a button named "SettingsButton", the name passed is "SettingsContent".
            EnsureComponent(content, out content, name.Replace("Button", "") + "Content", 2);
        }
    }
}
