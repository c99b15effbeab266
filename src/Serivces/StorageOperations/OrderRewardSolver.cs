/*
 * Describe storage operations tied to orders. Previewing one requests the orders popup and always
 * reports success. The reward solver finds the order model through the live order stored under the
 * operation's owner id. The logic subclass reads the order model straight from the owner model and
 * uses its own icon, label and description entries.
 */
using Rendania.Model;
using Rendania.Model.Orders;

namespace Rendania.Serivces.StorageOperations
{
	public class OrderRewardSolver : StorageOperationSolver
	{
		public override bool ExecutePreview(StorageOperation operation)
		{
			GameBlackboardService.OrdersPopupRequested.OnNext(false);
			return true;
		}

		public override string GetDescription(StorageOperation operation) => Config.ordersRewardsDesc.Text;

		public override string GetDisplayName(StorageOperation operation) => GetModel(operation).displayName.Text;

		public override UnityEngine.Sprite GetIcon(StorageOperation operation) => Config.ordersRewardsIcon;

		public override string GetLabel(StorageOperation operation) => Config.ordersRewardsLabel.Text;

		public override bool HasPreview(StorageOperation operation) => true;

		public override string GetPreviewFootnote(StorageOperation operation) => GetText(Config.ordersPreviewFootnote.key, InputService.GetLMBText());

		/// <summary>
		/// The owner id is used as the key into the service's current orders, so it must name an
		/// order that is still held there.
		/// </summary>
		protected virtual OrderModel GetModel(StorageOperation operation) => Settings.GetOrder(OrdersService.Orders[operation.ownerId].model);
	}

	public class OrderLogicSolver : OrderRewardSolver
	{
		public override UnityEngine.Sprite GetIcon(StorageOperation operation) => Config.ordersLogicIcon;

		/// <summary>
		/// Reads the order model from static settings, so it works without a live order.
		/// </summary>
		protected override OrderModel GetModel(StorageOperation operation) => Settings.GetOrder(operation.ownerModel);

		public override string GetLabel(StorageOperation operation) => Config.ordersLogicLabel.Text;

		public override string GetDescription(StorageOperation operation) => Config.ordersLogicDesc.Text;
	}
}
