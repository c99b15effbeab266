/*
 * Applying this effect removes up to amount cornerstones that the player picked and still holds as
 * perks, in the order of the picked list. For each one it publishes a news item and then calls
 * that effect's Remove with an empty context. OnRemove does nothing, so removing this effect does
 * not bring the cornerstones back.
 */
using Rendania.Services.Monitors;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu( menuName = "Rendania/Effects/Remove Random Cornerstones" )]
	public class RemoveRandomCornerstonesEffectModel : BaseAmountEffectModel
	{
		public AlertSeverity newsSeverity = AlertSeverity.Warning;

		public bool publishNews;
		public LocaText news;
		public LocaText newsDescription;

		public override bool IsPositive => false;

		public override string GetAmountText() => null;

		protected override void OnApply( EffectContextType contextType, string contextModel, int contextId )
		{
			// Each effect found is announced before its Remove is called.
			foreach ( var toRemove in FindEffectsToRemove() )
				RemoveCornerstone( toRemove );
		}

		protected override void OnRemove( EffectContextType contextType, string contextModel, int contextId )
		{
		}

		public override bool HasImpactOn( Buildings.BuildingModel building ) => false;

		protected override Color GetTypeColor() => SO.Settings.RewardColorCommonNegative;

		void RemoveCornerstone( EffectModel effect )
		{
			SO.NewsService.PublishNews(
				GetNews( effect ),
				GetNewsDescription(),
				newsSeverity );

			effect.Remove( EffectContextType.None, null, 0 );
		}

		IEnumerable<EffectModel> FindEffectsToRemove()
		{
			var perks = SO.StateService.Stats.cornerstonesPicked
				.Where( e => SO.PerksService.HasPerk( e ) )
				.Select( SO.Settings.GetEffect );

			// With 3 held cornerstones and amount 5, Min gives 3 and all three are returned. With
			// amount 1, only the first one picked is returned.
			return perks.Take( Mathf.Min( perks.Count(), amount ) );
		}

		public string GetNews( EffectModel effect )
		{
			return GetText( news.key, effect.DisplayName );
		}

		string GetNewsDescription()
		{
			return GetText( newsDescription.key, DisplayName );
		}
	}
}
