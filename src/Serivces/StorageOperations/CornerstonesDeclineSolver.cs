/*
 * Describes cornerstone decline storage operations with fixed config text and a fixed icon
 * whatever the operation. It has no label and no preview.
 */
using UnityEngine;

namespace Rendania.Serivces.StorageOperations
{
	public class CornerstonesDeclineSolver : StorageOperationSolver
	{
		public override string GetDescription(Model.StorageOperation operation) => Config.cornerstonesDeclineDesc.Text;

		public override string GetDisplayName(Model.StorageOperation operation) => Config.cornerstonesDeclineName.Text;

		public override Sprite GetIcon(Model.StorageOperation operation) => Config.cornerstonesDeclineIcon;

		public override string GetLabel(Model.StorageOperation operation) => null;
	}
}
