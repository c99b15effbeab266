/*
 * Attaches a resolve effect to one race through the resolve service on apply and detaches the same
 * effect on remove. IsPositive and the colour follow effect.resolve: zero is not positive and gets
 * the negative colour. The amount text uses the effect's scaled amount. Unlock needs the base
 * check and, while a game is active, that the race is present.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu( menuName = "Rendania/Effects/Race Resolve Effect" )]
	public class RaceResolveEffectEffectModel : EffectModel
	{
		public ResolveEffectModel effect;
		public RaceModel race;

		public override bool IsPerk => true;
		public override bool IsPositive => effect.resolve > 0;

		protected override string FormatedDescription => GetFormatedDescription();
		/// <summary>
		/// The plain description is shown only when formatDescription is off.
		/// </summary>
		protected override bool DescriptionVisable => !formatDescription;

		protected override void OnApply( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.ResolveService.AddRaceEffect( race.Name, effect );
		}

		protected override void OnRemove( EffectContextType contextType, string contextModel, int contextId )
		{
			SO.ResolveService.RemoveRaceEffect( race.Name, effect );
		}

		public override string GetAmountText() => effect.GetScalledAmount().ToString();
		public override int GetIntAmount() => effect.GetScalledAmount();
		protected override Sprite GetDefaultIcon() => effect?.icon;

		protected override Color GetTypeColor()
		{
			if ( effect.resolve <= 0 )
				return SO.Settings.RewardColorNegativeResolveEffect;

			return SO.Settings.RewardColorPositiveResolveEffect;
		}

		string GetFormatedDescription() => effect.description.Text + " " + GetDetailDescription();

		/// <summary>
		/// Positive scaled amounts get a leading plus, so 3 becomes "+3". That text and the race's
		/// plural name fill the localized generic key.
		/// </summary>
		string GetDetailDescription()
			=> GetText( "Reward_Generic_RaceResolveEffect_Description", race.pluralName.Text,
				effect.GetScalledAmount().ToString( "+0;‑0;" ) );

		public override bool HasImpactOn( BuildingModel building ) => false;

		public override bool IsUnlocked() => base.IsUnlocked()
		                                     && ( !IsGameActive || SO.RacesService.HasRace( race ) );
	}
}
