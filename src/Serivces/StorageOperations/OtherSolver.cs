/*
 * Describes storage operations of the catch-all kind with fixed config text and a fixed icon. It
 * has no label and no preview.
 */
using UnityEngine;

namespace Rendania.Serivces.StorageOperations
{
	public class OtherSolver : StorageOperationSolver
	{
		public override string GetDescription(Model.StorageOperation operation) => Config.otherDesc.Text;

		public override string GetDisplayName(Model.StorageOperation operation) => Config.otherName.Text;

		public override Sprite GetIcon(Model.StorageOperation operation) => Config.otherIcon;

		public override string GetLabel(Model.StorageOperation operation) => null;
	}
}
