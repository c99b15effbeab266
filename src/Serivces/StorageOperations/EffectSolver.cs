/*
 * Describes storage operations caused by an effect. The effect model is looked up from the
 * operation's owner model and supplies the name, description, icon and label. These solvers offer
 * no preview.
 */
using Rendania.Model;

namespace Rendania.Serivces.StorageOperations
{
	public class EffectSolver : StorageOperationSolver
	{
		public override string GetDescription(StorageOperation operation) => GetModel(operation).Description;

		public override string GetDisplayName(StorageOperation operation) => GetModel(operation).DisplayName;

		public override UnityEngine.Sprite GetIcon(StorageOperation operation) => GetModel(operation).GetIcon();

		public override string GetLabel(StorageOperation operation) => GetModel(operation).label.ToString();

		EffectModel GetModel(StorageOperation operation) => Settings.GetEffect(operation.ownerModel);
	}
}
