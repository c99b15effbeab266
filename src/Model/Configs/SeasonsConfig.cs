/*
 * Asset with season rewards, season lengths and seasonal effect lists, checked through IValidable.
 * GetProblems reports any effect listed more than once, and RemoveDuplicates strips repeats from
 * two of the lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.Model.Configs {

	[CreateAssetMenu(menuName = "Rendania/Configs/Seasons")]
	public class SeasonsConfig : SO, IValidable {

		public GoodRef seasonRewardsDeclineGood;

		[AllowedNull]
		public ResolveEffectModel newYearEffect;

		public List<SeasonRewardModel> SeasonRewards;

		public float DrizzleTime = 60f;
		public float ClearanceTime = 60f;
		public float StormTime = 20f;
		
		public SimpleSeasonalEffectModel[] simpleStaticEffects;
		public SimpleSeasonalEffectModel[] simpleEffects;
		public ConditionalSeasonalEffectModel[] conditionalEffects;

		List<string> IValidable.GetProblems() {
			List<string> problems = new List<string>();

			// Static and regular simple effects are pooled before grouping, so an effect present
			// in both arrays counts. Static [A] with simple [A, B, B] reports both A and B as
			// added 2 times.
			foreach ( KeyValuePair<SimpleSeasonalEffectModel,int> kvp in simpleStaticEffects.Concat( simpleEffects )
				.GroupBy( se => se )
				.Where( l => l.Count() > 1 )
				.ToDictionary( x => x.Key, y => y.Count() ) ) {
				problems.Add( $"{kvp.Key.Name} is added {kvp.Value} times in simple effects" );
			}
			
			foreach ( KeyValuePair<ConditionalSeasonalEffectModel,int> kvp in conditionalEffects
				.GroupBy( se => se )
				.Where( l => l.Count() > 1 )
				.ToDictionary( x => x.Key, y => y.Count() ) ) {
				problems.Add( $"{kvp.Key.Name} is added {kvp.Value} times in conditional effects" );
			}
			
			return problems;
		}

		void RemoveDuplicates() {
			// Distinct keeps the first occurrence of each effect and leaves the rest in their
			// original order.
			simpleEffects = simpleEffects.Distinct().ToArray();
			conditionalEffects = conditionalEffects.Distinct().ToArray();
			RegisterForUndo( this, "Duplicates removal" );
		}
	}

}
