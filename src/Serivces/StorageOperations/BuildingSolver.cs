/*
 * Solvers that describe storage operations owned by a building and can focus on that building. The
 * base reads name and icon from the building model found by the operation's owner model. It uses
 * the owner id to check whether the building still exists, and preview, footnote and focus all
 * depend on that check. The derived solvers keep this behavior and only replace the label and
 * description with fixed config text.
 */
using Rendania.Buildings;
using Rendania.Model;

namespace Rendania.Serivces.StorageOperations
{
	public class BuildingSolver : StorageOperationSolver
	{
		/// <summary>
		/// Previewing means focusing the owning building; false reports that nothing happened
		/// because no building has that id.
		/// </summary>
		public override bool ExecutePreview(StorageOperation operation) => TryToPickBuilding(operation);

		public override string GetDescription(StorageOperation operation) => GetModel(operation).Description;

		public override string GetDisplayName(StorageOperation operation) => GetModel(operation).displayName.Text;

		public override UnityEngine.Sprite GetIcon(StorageOperation operation) => GetModel(operation).icon;

		public override string GetLabel(StorageOperation operation) => GetModel(operation).displayLabel.ToString();

		/// <summary>
		/// A preview is offered only while a building with the operation's owner id exists.
		/// </summary>
		public override bool HasPreview(StorageOperation operation) =>
			BuildingsService.HasBuilding(operation.ownerId);

		public override string GetPreviewFootnote(StorageOperation operation)
		{
			if (!HasPreview(operation))
				return null;

			// Fills the footnote template with the text for the left mouse button input.
			return GetText(Config.buildingsPreviewFootnote.key, InputService.GetLMBText());
		}

		/// <summary>
		/// Static data comes from the owner model, not the live building, so name, icon and label
		/// still resolve after the building is gone.
		/// </summary>
		BuildingModel GetModel(StorageOperation operation) => Settings.GetBuilding(operation.ownerModel);

		bool TryToPickBuilding(StorageOperation operation)
		{
			if (!BuildingsService.HasBuilding(operation.ownerId))
				return false;

			// Focuses on the live building and centers on it.
			GameInputService.Focus(BuildingsService.GetBuilding(operation.ownerId), center: true);
			return true;
		}
	}

	/// <summary>
	/// Keeps the building's name, icon and preview, and swaps only label and description for
	/// construction config text. The solvers below do the same with their own entries.
	/// </summary>
	public class ConstructionSolver : BuildingSolver
	{
		public override string GetLabel(StorageOperation operation) => Config.constructionLabel.Text;

		public override string GetDescription(StorageOperation operation) => Config.constructionDesc.Text;
	}

	public class BuildingRemovalSolver : BuildingSolver
	{
		public override string GetLabel(StorageOperation operation) => Config.buildingRemovalLabel.Text;

		public override string GetDescription(StorageOperation operation) => Config.buildingRemovalDesc.Text;
	}

	public class ManualIngredientsReturnSolver : BuildingSolver
	{
		public override string GetLabel(StorageOperation operation) => Config.manualIngredientsReturnLabel.Text; 

		public override string GetDescription(StorageOperation operation) => Config.manualIngredientsReturnDesc.Text;
	}

	public class IngredientsReturnSolver : BuildingSolver
	{
		public override string GetLabel(StorageOperation operation) => Config.ingredientsReturnLabel.Text;

		public override string GetDescription(StorageOperation operation) => Config.ingredientsReturnDesc.Text;
	}

	public class BuildingMoveSolver : BuildingSolver
	{
		public override string GetLabel(StorageOperation operation) => Config.buildingMoveLabel.Text;

		public override string GetDescription(StorageOperation operation) => Config.buildingMoveDesc.Text;
	}

	public class BuildingMoveRefundSolver : BuildingSolver
	{
		public override string GetLabel(StorageOperation operation) => Config.buildingMoveRefundLabel.Text;

		public override string GetDescription(StorageOperation operation) => Config.buildingMoveRefundDesc.Text;
	}

	public class RainpunkSolver : BuildingSolver
	{
		public override string GetLabel(StorageOperation operation) => Config.rainpunkLabel.Text;

		public override string GetDescription(StorageOperation operation) => Config.rainpunkDesc.Text;
	}

	public class RainpunkUnlockSolver : BuildingSolver
	{
		public override string GetLabel(StorageOperation operation) => Config.rainpunkUnlockLabel.Text;

		public override string GetDescription(StorageOperation operation) => Config.rainpunkUnlockDesc.Text;
	}

	public class BuildingUpgradeSolver : BuildingSolver
	{
		public override string GetLabel(StorageOperation operation) => Config.buildingUpgradeLabel.Text;

		public override string GetDescription(StorageOperation operation) => Config.buildingUpgradeDesc.Text;
	}

	public class HearthFireSolver : BuildingSolver
	{
		public override string GetLabel(StorageOperation operation) => Config.hearthFireLabel.Text;

		public override string GetDescription(StorageOperation operation) => Config.hearthFireDesc.Text;
	}

	public class HearthSacrificeSolver : BuildingSolver
	{
		public override string GetLabel(StorageOperation operation) => Config.hearthSacrificeLabel.Text;

		public override string GetDescription(StorageOperation operation) => Config.hearthSacrificeDesc.Text;
	}
}
