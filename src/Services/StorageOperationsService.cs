/*
 * Maps each storage operation to a solver and forwards every display, description, icon, label and
 * preview request to it. The solver is chosen by the numeric value of the operation's type, used
 * as an index into a fixed array, so the order of that array decides which solver handles which
 * type.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Serivces.StorageOperations;
using UnityEngine;

namespace Rendania.Services
{
    public class StorageOperationsService : GameService, IStorageOperationsService
    {
        /// <summary>
        /// The position of each entry must match the integer value of the StorageOperation type it
        /// serves. Inserting, removing or reordering an entry shifts every type after it onto a
        /// different solver.
        /// </summary>
        readonly StorageOperationSolver[] solvers = new StorageOperationSolver[]
        {
            new BuildingSolver(),
            new BuildingRemovalSolver(),
            new BuildingSolver(),
            new IngredientsReturnSolver(),
            new ManualIngredientsReturnSolver(),
            new BuildingMoveSolver(),
            new BuildingMoveRefundSolver(),
            new RainpunkSolver(),
            new RainpunkUnlockSolver(),
            new BuildingUpgradeSolver(),
            new HearthFireSolver(),
            new HearthSacrificeSolver(),
            new BuildingSolver(),
            new TradeSolver(),
            new TraderAssaultSolver(),
            new TradeRoutesSolver(),
            new TradeRoutesExtendSolver(),
            new InitialCaravanSolver(),
            new NewcomersSolver(),
            new EffectSolver(),
            new OrderRewardSolver(),
            new CornerstonesDeclineSolver(),
            new ConstructionSolver(),
            new ConsumptionSolver(),
            new OrderLogicSolver(),
            new BlueprintsRerollSolver(),
            new OtherSolver()
        };

        #region Doers

        public string GetDisplayName(StorageOperation operation) => GetSolver(operation).GetDisplayName(operation);

        public string GetDescription(StorageOperation operation) => GetSolver(operation).GetDescription(operation);

        public Sprite GetIcon(StorageOperation operation) => GetSolver(operation).GetIcon(operation);

        public string GetLabel(StorageOperation operation) => GetSolver(operation).GetLabel(operation);

        public string GetPreviewFootnote(StorageOperation operation) => GetSolver(operation).GetPreviewFootnote(operation);

        public bool HasPreview(StorageOperation operation) => GetSolver(operation).HasPreview(operation);

        public bool ExecutePreview(StorageOperation operation) => GetSolver(operation).ExecutePreview(operation);

        #endregion

        #region Utilities

        /// <summary>
        /// The operation's type is cast to int and used directly as the index. A value that is
        /// negative or not less than the array length throws IndexOutOfRangeException.
        /// </summary>
        StorageOperationSolver GetSolver(StorageOperation operation) => solvers[(int)operation.type];

        #endregion
    }
}
