/*
 * Runs the placement of a single building. SetUp creates the building and starts a placement task
 * that is not awaited. The task keeps the building in currentBuilding until placing completes,
 * then finalizes it, clears the field and calls onFinished. If Dispose is called while placement
 * is still running, it removes the unfinished building instead.
 */
using Rendania.Buildings;
using Rendania.Services;
using System;
using Cysharp.Threading.Tasks;
using Rendania.Controller;

namespace Rendania.View.HUD
{
    public class BuildingRequest : Serviceable, IBuildingRequest
    {
        private readonly BuildingModel model;
        private readonly Action onFinished;

        /// <summary>
        /// Non-null only while StartPlacing is pending. Dispose uses it to tell whether there is an
        /// unplaced building to remove.
        /// </summary>
        private Building currentBuilding;

        public BuildingModel Model => model;

        public BuildingRequest(BuildingModel model, Action onFinished)
        {
            this.model = model;
            this.onFinished = onFinished;
        }

        public void SetUp()
        {
            PlaceBuilding(CreateBuilding(model)).Forget();
        }

        private Building CreateBuilding(BuildingModel model)
        {
            return new BuildingCreator().CreateBuilding(model);
        }

        async UniTaskVoid PlaceBuilding(Building building)
        {
            currentBuilding = building;
            await building.StartPlacing();
            building.ManualPlacingFinished();
            currentBuilding = null;
            onFinished();
        }

        public void Update() { }

        public void Dispose()
        {
            currentBuilding?.Remove(false);
            currentBuilding = null;
        }

        public string GetConstructionText()
        {
            return GetText("GameUI_LowerHUD_Texts_Rotate",
                InputService.GetControlDisplayString(InputConfig.BuildingRotation));
        }
    }
}
