/*
 * Shows a perk's display name, taken from its effect in the settings, and its stacks. The counter
 * stays blank at one stack or fewer, so only stacked perks show a number.
 */
using Rendania.Model.State;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD.Perks
{
    // A perk of the settlement, with its stacks
    public class PerkSlot : MB
    {
        [SerializeField] TMP_Text nameText;
        [SerializeField] TMP_Text counter;

        public void SetUp( PerkState perk )
        {
            nameText.text = Settings.GetEffect( perk.name ).DisplayName;
            counter.text = perk.stacks > 1 ? perk.stacks.ToString() : "";
            SetActive( true );
        }

        void EditorSetUp()
        {
            EnsureComponent( nameText, out nameText, "Name" );
            EnsureComponent( counter, out counter, "Counter" );
        }
    }
}
