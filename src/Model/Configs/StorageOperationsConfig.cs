/*
 * Asset holding the display text, and for some entries an icon, for each kind of storage
 * operation, from construction and building moves to trade, consumption and order rewards. Groups
 * down to Hearth Sacrifice pair a Label with a Desc and have no sprite. From Trade onward most
 * groups pair a Sprite with a Name and a Desc. The class has no methods, and Header attributes
 * only group the fields in the inspector.
 */
using Rendania.Services;
using static Rendania.Storage;
using UnityEngine;

namespace Rendania.Model.Configs {
	
	[CreateAssetMenu( menuName = "Rendania/Configs/Storage Operations" )]
	public class StorageOperationsConfig : SO {

		/// <summary>
		/// A footnote for building previews, with no label or description of its own.
		/// </summary>
		[Header("Buildings")]
		public LocaText buildingsPreviewFootnote;
		
		[Header("Construction")]
		public LocaText constructionLabel;
		public LocaText constructionDesc;
		
		[Header("Building Removal")]
		public LocaText buildingRemovalLabel;
		public LocaText buildingRemovalDesc;
		
		[Header("Ingredients Return")]
		public LocaText ingredientsReturnLabel;
		public LocaText ingredientsReturnDesc;
		
		[Header("Manual Ingredients Return")]
		public LocaText manualIngredientsReturnLabel;
		public LocaText manualIngredientsReturnDesc;
		
		[Header("Building Move")]
		public LocaText buildingMoveLabel;
		public LocaText buildingMoveDesc;
		
		[Header("Building Move Refund")]
		public LocaText buildingMoveRefundLabel;
		public LocaText buildingMoveRefundDesc;
		
		[Header("Rainpunk")]
		public LocaText rainpunkLabel;
		public LocaText rainpunkDesc;
		
		[Header("Rainpunk Unlock")]
		public LocaText rainpunkUnlockLabel;
		public LocaText rainpunkUnlockDesc;
		
		[Header("Building Upgrade")]
		public LocaText buildingUpgradeLabel;
		public LocaText buildingUpgradeDesc;

		[Header("Hearth Fire")]
		public LocaText hearthFireLabel;
		public LocaText hearthFireDesc;
		
		[Header("Hearth Sacrifice")]
		public LocaText hearthSacrificeLabel;
		public LocaText hearthSacrificeDesc;

		[Header("Trade")]
		public Sprite tradeIcon;
		public LocaText tradeName;
		public LocaText tradeDesc;
		
		[Header("Trader Assault")]
		public Sprite traderAssaultIcon;
		public LocaText traderAssaultName;
		public LocaText traderAssaultDesc;
		
		[Header("Trade Routes")]
		public Sprite tradeRoutesIcon;
		public LocaText tradeRoutesName;
		public LocaText tradeRoutesDesc;
		
		[Header("Trade Routes Extend")]
		public Sprite tradeRoutesExtendIcon;
		public LocaText tradeRoutesExtendName;
		public LocaText tradeRoutesExtendDesc;
		
		[Header("Villagers Consumption")]
		public Sprite villagersConsumptionIcon;
		public LocaText villagersConsumptionName;
		public LocaText villagersConsumptionDesc;
		
		[Header("Initial Caravan")]
		public Sprite initialCaravanIcon;
		public LocaText initialCaravanName;
		public LocaText initialCaravanDesc;
		
		[Header("Newcomers")]
		public Sprite newcomersIcon;
		public LocaText newcomersName;
		public LocaText newcomersDesc;
		
		[Header("Cornerstones Decline")]
		public Sprite cornerstonesDeclineIcon;
		public LocaText cornerstonesDeclineName;
		public LocaText cornerstonesDeclineDesc;
		
		/// <summary>
		/// The fields under this header hold the icon and texts for blueprint rerolls.
		/// </summary>
		[Header("Cornerstones Decline")]
		public Sprite blueprintsRerollIcon;
		public LocaText blueprintsRerollName;
		public LocaText blueprintsRerollDesc;
		
		/// <summary>
		/// Order rewards use a Desc and a Label rather than a Name, plus a separate footnote for
		/// order previews.
		/// </summary>
		[Header("Orders Rewards")]
		public Sprite ordersRewardsIcon;
		public LocaText ordersRewardsDesc;
		
		public LocaText ordersRewardsLabel;
		public LocaText ordersPreviewFootnote;
		
		[Header("Orders Logic")]
		public Sprite ordersLogicIcon;
		public LocaText ordersLogicLabel;
		public LocaText ordersLogicDesc;
		
		/// <summary>
		/// Catch-all group with an icon, a name and a description.
		/// </summary>
		[Header("Other")]
		public Sprite otherIcon;
		public LocaText otherName;
		public LocaText otherDesc;
		
	}

}
