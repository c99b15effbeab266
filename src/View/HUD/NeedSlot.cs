/*
 * Copies a need's display name and shows the slot; it keeps no reference to the need, so a change
 * needs another SetUp.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
    /// <summary>
    /// A need that a recipe serves
    /// </summary>
    public class NeedSlot : MB
    {
        [SerializeField] TMP_Text nameText;

        public void SetUp(NeedModel need)
        {
            nameText.text = need.DisplayName;
            SetActive(true);
        }

        void EditorSetUp() => EnsureComponent(nameText, out nameText, "Name");
    }
}
