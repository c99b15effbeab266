using Rendania.Model;
using TMPro;
using UnityEngine;

namespace Rendania.Characters.UI
{
	/// <summary>
	/// One resolve effect on a whole race, in the tooltip of the race's other effects
	/// </summary>
	public class RaceResolveEffectTooltip : GameMB
	{
		[SerializeField] private TMP_Text nameText;
		[SerializeField] private TMP_Text counter;

		public void Show( ResolveEffectModel effect, RaceModel race )
		{
			nameText.text = effect.displayName.Text;
			counter.text = ( EffectsService.GetResolveFor( effect ) * ResolveService.Effects[race.Name][effect] ).ToString( "+0;-0;0" );
			SetActive( true );
		}
	}
}
