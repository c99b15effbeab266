using Rendania.Model;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
    /// <summary>
    /// An effect that an institution gives while it works
    /// </summary>
    public class InstitutionEffectSlot : MB
    {
        [SerializeField] TMP_Text nameText;

        public void SetUp(EffectModel effect)
        {
            nameText.text = effect.DisplayName;
            SetActive(true);
        }

        void EditorSetUp() => EnsureComponent(nameText, out nameText, "Name");
    }
}
