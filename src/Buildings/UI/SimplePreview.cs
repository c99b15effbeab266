/*
 * Building preview for a plain building, using the model's own workplace count.
 */
using Rendania.Model;
using Rendania.Services;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;

namespace Rendania.Buildings.UI
{
    public class SimplePreview : BuildingPreview
    {
        public void Show(BuildingModel building) => ShowPreview(building);

        protected override int CountWorkplaces() => building.WorkplacesCount;
    }
}
