/*
 * Tooltip for one race and one sign (positive or negative) that lists the resolve effects
 * ResolveService assigns to the "others" group, with their combined impact shown as a counter.
 * Show stores the race and sign, fills the counter and slots, and then activates the tooltip.
 */
using Rendania.Model;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Rendania.Characters.UI
{
	public class ResolveOtherEffectsTooltip : GameMB
	{
		[SerializeField] private TMP_Text headerText;
		[SerializeField] private TMP_Text combinedCounter;
		[SerializeField] private List<RaceResolveEffectTooltip> slots;

		private RaceModel race;
		private bool positiveCategory;

		public void Show( RaceModel race, bool positiveCategory )
		{
			this.race = race;
			this.positiveCategory = positiveCategory;
			SetUpCounter();
			SetUpSlots();
			SetActive( true );
		}

		public void Hide( RaceModel race )
		{
			// A hide for a different race is ignored, so a late hide from a previously shown race
			// does not close this one.
			if ( this.race != race )
				return;
			SetActive( false );
		}

		private void SetUpCounter()
		{
			combinedCounter.text = MB.RichTextService.GetFormatedCounter( GameMB.ResolveService.GetOthersImpact( race.Name, positiveCategory ), false );
		}

		private void SetUpSlots()
		{
			// i counts the slots filled; GetOrCreate adds slots as needed and HideRest hides the
			// slots from index i on. With 3 matching effects, slots 0 to 2 are shown and the rest
			// are hidden.
			int i = 0;
			foreach ( var effect in GameMB.ResolveService.Effects[race.Name] )
				if ( GameMB.ResolveService.ShouldDisplayAsOther( effect.Key, effect.Value, positiveCategory ) )
					this.GetOrCreate( slots, i++ ).Show( effect.Key, race );
			this.HideRest( slots, i );
		}

		private void EditorSetUp()
		{
			this.EnsureComponent( combinedCounter, out combinedCounter, "Slots/Header/Combined/Counter" );
			this.EnsureComponent( headerText, out headerText, "Slots/Header/Name" );
			this.EnsureArray( slots, out slots );

			// The tooltip starts hidden until Show is called.
			SetActive( false );
		}
	}
}
