/*
 * Detail view for one race. Show stores the race, then sets the icon, fills one need slot per
 * need, and writes the name, the description and the stat values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Rendania.Model;

namespace Rendania.View.UI.Wiki
{
    public class WikiRacePreview : MB
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private TMP_Text baseResolve;
        [SerializeField] private TMP_Text breakInterval;
        [SerializeField] private TMP_Text resilience;
        [SerializeField] private TMP_Text demanding;
        [SerializeField] private TMP_Text decadent;
        [SerializeField] private TMP_Text hungerTolerance;

        [SerializeField] private Image icon;
        [SerializeField] private List<NeedPreviewSlot> needsSlots;

        /// <summary>
        /// Holds the race passed to Show; the parameter of the same name is assigned through this.
        /// </summary>
        private RaceModel Race;

        public void Show( RaceModel Race )
        {
            this.Race = Race;
            SetUpIcon();
            SetUpSlots();
            SetUpTexts();
        }

        private void SetUpIcon()
        {
            icon.sprite = Race.icon;
        }

        private void SetUpSlots()
        {
            // i counts the needs shown: for a race with 4 needs, slots 0 to 3 are set up and
            // HideRest receives 4.
            var i = 0;
            foreach ( var need in Race.needs )
            {
                this.GetOrCreate( needsSlots, i++ )
                    .SetUp( need );
            }
            this.HideRest( needsSlots, i );
        }

        private void SetUpTexts()
        {
            nameText.text = Race.displayName.Text;
            descText.text = Race.GetFullDescription( true, false );
            baseResolve.text = Race.initialResolve.ToString();
            // The break interval is shown as a minutes-and-seconds timer built by RichTextService.
            breakInterval.text = MB.RichTextService.GetMinSecTimer( Race.needsInterval );
            resilience.text = Race.resilienceLabel.Text;
            // Only the x component of resolveForReputationTreshold is shown as the demanding
            // value.
            demanding.text = Race.resolveForReputationTreshold.x.ToString();
            // The per-reputation threshold increase is rounded to an integer before display, so
            // fractions are not shown.
            decadent.text = Race.reputationTresholdIncreasePerReputation.RoundToInt().ToString();
            hungerTolerance.text = Race.hungerTolerance.ToString();
        }

        private void EditorSetUp()
        {
            // Editor helper that binds texts by child path, with stat values under
            // Stats/<name>/Value, and fills the need slot list.
            this.EnsureComponent( nameText, out nameText, "Name" );
            this.EnsureComponent( descText, out descText, "Desc" );
            this.EnsureComponent( baseResolve, out baseResolve, "Stats/BaseResolve/Value" );
            this.EnsureComponent( breakInterval, out breakInterval, "Stats/BreakInterval/Value" );
            this.EnsureComponent( resilience, out resilience, "Stats/Resilience/Value" );
            this.EnsureComponent( demanding, out demanding, "Stats/Demanding/Value" );
            this.EnsureComponent( decadent, out decadent, "Stats/Decadent/Value" );
            this.EnsureComponent( hungerTolerance, out hungerTolerance, "Stats/HungerTolerance/Value" );
            this.EnsureComponent( icon, out icon, "IconParent/Icon" );
            this.EnsureArray( needsSlots, out needsSlots );
        }
    }
}
