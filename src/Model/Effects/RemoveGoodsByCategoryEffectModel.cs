/*
 * Takes goods out of storage when applied, limited to those listed in possibleGoods. With
 * removeAll the whole stored amount of each listed good is removed, and otherwise at most amount
 * of each. Both paths walk the settings goods list, so every matching good is handled once, in
 * that list's order. Each removal is recorded with an operation model and type taken from the
 * effect context.
 */
using System;
using UnityEngine;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu( menuName = "Rendania/Effects/Remove Goods By Category" )]
	public class RemoveGoodsByCategoryEffectModel : EffectModel
	{
		public GoodModel[] possibleGoods;
		public int amount;
		public bool removeAll = true;

		public override bool IsPerk => false;
		public override bool IsPositive => false;

		protected override string FormatedDescription =>
			TryFormat( description.Text, GetGoodsList() );

		protected override string GetDescriptionInfo => "{0} - list of goods";

		protected override void OnApply( EffectContextType contextType, string contextModel, int contextId )
		{
			ChangeGoods( contextType, contextModel, contextId );
		}

		void ChangeGoods( EffectContextType contextType, string contextModel, int contextId )
		{
			if ( removeAll )
				RemoveAll( contextType, contextModel, contextId );
			else
				RemoveAmount( contextType, contextModel, contextId );
		}

		void RemoveAll( EffectContextType contextType, string contextModel, int contextId )
		{
			foreach ( var goodModel in SO.Settings.Goods )
			{
				// Goods in possibleGoods that are missing from SO.Settings.Goods are skipped. A
				// listed good with nothing stored still gets a removal of zero.
				if ( possibleGoods.Contains( goodModel ) )
					RemoveGood( goodModel.Name, SO.StorageService.GetAmount( goodModel.Name ), contextType, contextModel, contextId );
			}
		}

		void RemoveAmount( EffectContextType contextType, string contextModel, int contextId )
		{
			foreach ( var goodModel in SO.Settings.Goods )
			{
				// Unlike RemoveAll, the amount per good comes from GetMaxAmountToRemove.
				if ( possibleGoods.Contains( goodModel ) )
					RemoveGood( goodModel.Name, GetMaxAmountToRemove( goodModel.Name ), contextType, contextModel,
						contextId );
			}
		}

		void RemoveGood( string good, int amount, EffectContextType contextType, string contextModel, int contextId )
		{
			SO.StorageService.Remove(
				new Good( good, amount ),
				GetOperationModel( contextType, contextModel ),
				contextId,
				ContextToOperationType( contextType ) );
		}

		/// <summary>
		/// Caps removal at what is stored: with amount 5, a stock of 3 removes 3 and a stock of 8
		/// removes 5.
		/// </summary>
		int GetMaxAmountToRemove( string goodName )
			=> Mathf.Min( amount, SO.StorageService.GetStorage().GetAmount( goodName ) );

		/// <summary>
		/// No number is shown when everything is removed, because amount is not used on that path.
		/// </summary>
		public override string GetAmountText()
		{
			if ( removeAll )
				return null;

			return amount.ToString();
		}

		public override int GetIntAmount() => amount;
		protected override Sprite GetDefaultIcon() => overrideIcon;
		protected override Color GetTypeColor() => SO.Settings.RewardColorCommonNegative;
		public override bool HasImpactOn( Buildings.BuildingModel building ) => false;
		string GetGoodsList() => possibleGoods.ToDisplayNames( ", " );
	}
}
