/*
 * Base for per-type solvers that give a storage operation its display name, description, label and
 * icon, with config read from settings. By default there is no preview and no footnote.
 * ExecutePreview throws with the operation type, so a subclass that offers a preview must override
 * both HasPreview and ExecutePreview.
 */
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Serivces.StorageOperations
{
	public abstract class StorageOperationSolver : Serviceable
	{
		protected StorageOperationsConfig Config => Settings.storageOperationsConfig;

		public abstract string GetDisplayName(StorageOperation operation);
		public abstract string GetDescription(StorageOperation operation);
		public abstract string GetLabel(StorageOperation operation);
		public abstract Sprite GetIcon(StorageOperation operation);

		public virtual bool HasPreview(StorageOperation operation) => false;

		public virtual bool ExecutePreview(StorageOperation operation)
		{
			throw new System.NotImplementedException(operation.type.ToString());
		}

		public virtual string GetPreviewFootnote(StorageOperation operation) => null;
	}
}
