/*
 * Describes blueprint reroll storage operations with fixed config text and a fixed icon whatever
 * the operation. It has no label and no preview.
 */
using UnityEngine;

namespace Rendania.Serivces.StorageOperations
{
	public class BlueprintsRerollSolver : StorageOperationSolver
	{
		public override string GetDescription(Model.StorageOperation operation) => Config.blueprintsRerollDesc.Text;

		public override string GetDisplayName(Model.StorageOperation operation) => Config.blueprintsRerollName.Text;

		public override Sprite GetIcon(Model.StorageOperation operation) => Config.blueprintsRerollIcon;

		public override string GetLabel(Model.StorageOperation operation) => null;
	}
}
