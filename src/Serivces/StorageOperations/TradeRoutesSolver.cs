/*
 * Solvers for trade, trade route, trader assault, villager consumption, initial caravan and
 * newcomer storage operations. Each one ignores the operation and returns a fixed config name,
 * description and icon. Each has a null label and keeps the base defaults of no preview and no
 * footnote.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Serivces.StorageOperations
{
	/// <summary>
	/// Plain trade routes read the trade routes config entries.
	/// </summary>
	public class TradeRoutesSolver : StorageOperationSolver
	{
		public override string GetDescription(StorageOperation operation) => Config.tradeRoutesDesc.Text;

		public override string GetDisplayName(StorageOperation operation) => Config.tradeRoutesName.Text;

		public override Sprite GetIcon(StorageOperation operation) => Config.tradeRoutesIcon;

		public override string GetLabel(StorageOperation operation) => null;
	}

	/// <summary>
	/// Extending trade routes has its own config entries, separate from the plain trade routes
	/// ones.
	/// </summary>
	public class TradeRoutesExtendSolver : StorageOperationSolver
	{
		public override string GetDescription(StorageOperation operation) => Config.tradeRoutesExtendDesc.Text;

		public override string GetDisplayName(StorageOperation operation) => Config.tradeRoutesExtendName.Text;

		public override Sprite GetIcon(StorageOperation operation) => Config.tradeRoutesExtendIcon;

		public override string GetLabel(StorageOperation operation) => null;
	}

	/// <summary>
	/// Trade operations read the trade config entries; like the rest here, HasPreview stays false,
	/// so ExecutePreview is left to the base.
	/// </summary>
	public class TradeSolver : StorageOperationSolver
	{
		public override string GetDescription(StorageOperation operation) => Config.tradeDesc.Text;

		public override string GetDisplayName(StorageOperation operation) => Config.tradeName.Text;

		public override Sprite GetIcon(StorageOperation operation) => Config.tradeIcon;

		public override string GetLabel(StorageOperation operation) => null;
	}

	/// <summary>
	/// Trader assault operations read the trader assault config entries.
	/// </summary>
	public class TraderAssaultSolver : StorageOperationSolver
	{
		public override string GetDescription(StorageOperation operation) => Config.traderAssaultDesc.Text;

		public override string GetDisplayName(StorageOperation operation) => Config.traderAssaultName.Text;

		public override Sprite GetIcon(StorageOperation operation) => Config.traderAssaultIcon;

		public override string GetLabel(StorageOperation operation) => null;
	}

	/// <summary>
	/// Consumption by villagers reads the villagers consumption config entries.
	/// </summary>
	public class ConsumptionSolver : StorageOperationSolver
	{
		public override string GetDescription(StorageOperation operation) => Config.villagersConsumptionDesc.Text;

		public override string GetDisplayName(StorageOperation operation) => Config.villagersConsumptionName.Text;

		public override Sprite GetIcon(StorageOperation operation) => Config.villagersConsumptionIcon;

		public override string GetLabel(StorageOperation operation) => null;
	}

	/// <summary>
	/// The initial caravan's goods read the initial caravan config entries.
	/// </summary>
	public class InitialCaravanSolver : StorageOperationSolver
	{
		public override string GetDescription(StorageOperation operation) => Config.initialCaravanDesc.Text;

		public override string GetDisplayName(StorageOperation operation) => Config.initialCaravanName.Text;

		public override Sprite GetIcon(StorageOperation operation) => Config.initialCaravanIcon;

		public override string GetLabel(StorageOperation operation) => null;
	}

	/// <summary>
	/// Newcomer arrivals read the newcomers config entries.
	/// </summary>
	public class NewcomersSolver : StorageOperationSolver
	{
		public override string GetDescription(StorageOperation operation) => Config.newcomersDesc.Text;

		public override string GetDisplayName(StorageOperation operation) => Config.newcomersName.Text;

		public override Sprite GetIcon(StorageOperation operation) => Config.newcomersIcon;

		public override string GetLabel(StorageOperation operation) => null;
	}
}
