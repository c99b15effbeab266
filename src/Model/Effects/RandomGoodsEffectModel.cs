/*
 * Gives the player one randomly chosen good when applied. A weighted pick from goods is scaled,
 * then stored through the storage service with an operation model and type taken from the effect
 * context, and then announced as news if publishNews is set.
 */
using System;
using Rendania.Services.Monitors;
using UnityEngine;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu( menuName = "Rendania/Effects/Random Goods" )]
	public class RandomGoodsEffectModel : EffectModel
	{
		public AlertSeverity newsSeverity = AlertSeverity.Info;

		[SerializeField]
		GoodRefWeight[] goods;

		public bool publishNews;
		public LocaText news;

		public override bool IsPerk => false;
		public override bool IsPositive => true;

		protected override void OnApply( EffectContextType contextType, string contextModel, int contextId )
		{
			ChangeGoods( contextType, contextModel, contextId );
		}

		void ChangeGoods( EffectContextType contextType, string contextModel, int contextId )
		{
			Good good = GetRandomGood();
			Store( contextType, contextModel, contextId, good );
			PublishNews( good );
		}

		void Store( EffectContextType contextType, string contextModel, int contextId, Good good )
		{
			SO.StorageService.Store(
				good,
				GetOperationModel( contextType, contextModel ),
				contextId,
				ContextToOperationType( contextType ) );
		}

		public override string GetAmountText() => null;
		protected override Sprite GetDefaultIcon() => overrideIcon;
		protected override Color GetTypeColor() => SO.Settings.RewardColorRawGood;
		public override bool HasImpactOn( Buildings.BuildingModel building ) => false;

		/// <summary>
		/// Each call draws a new random good. ChangeGoods keeps the one result so that storing and
		/// news refer to the same good.
		/// </summary>
		Good GetRandomGood() => GetScaledGood( goods.GetWeightedRandom() );

		/// <summary>
		/// Only meta currencies in an active game are rescaled, and their amount comes from the
		/// meta economy gain for the current biome difficulty instead of the configured amount.
		/// Every other good keeps its configured amount.
		/// </summary>
		int GetScaledAmount( Good good )
		{
			if ( !IsGameActive || !SO.MetaEconomyService.IsMetaCurrency( SO.Settings.GetGood( good ) ) )
				return good.amount;
			return SO.MetaEconomyService.GetGainFor( good, SO.BiomeService.Difficulty );
		}

		public Good GetScaledGood( Good good ) => new Good( good.name, GetScaledAmount( good ) );

		/// <summary>
		/// Builds the news from the localized key, with the stored good's icon string as its
		/// argument.
		/// </summary>
		void PublishNews( Good good )
		{
			if ( !publishNews )
				return;

			SO.NewsService.PublishNews(
				GetText( news.key, good.ToIconString() ),
				newsSeverity );
		}
	}
}
