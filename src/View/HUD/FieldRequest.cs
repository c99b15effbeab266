/*
 * Drag-placement request for farm fields. On start it tints every free grass tile. When the base
 * drag finishes, it instantiates one field prefab for each empty position from the planner and
 * plays a single sound for the whole batch. Cancelling clears the tints on all tiles.
 */
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Services;
using Rendania.WorldMap;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rendania.Controller;

namespace Rendania.View.HUD
{
    public class FieldRequest : GroupRequest, IBuildingRequest
    {
        private readonly FarmfieldModel model;
        public override BuildingModel Model => model;

        private readonly Color highlightColor = new(0.33f, 0.8f, 0.06f, 0.9f);

        public FieldRequest(FarmfieldModel model, IConstructionPlanner planner, Action onFinished) : base(planner, onFinished)
        {
            this.model = model;
        }

        protected override void OnStart()
        {
            HighlightGrass();
        }

        protected override void Spawn(List<Vector2Int> positions)
        {
            // Counted before spawning because each spawn fills a position. The sound then plays
            // once if at least one position was empty; for example, 5 positions with 2 occupied
            // give a count of 3 and one sound.
            var count = positions.Count(CanSpawn);
            foreach (var position in positions)
                Spawn(position);

            if (count > 0) SoundsManager.PlaySoundEffect(Sounds.BuildingPlaced);
        }

        private bool CanSpawn(Vector2Int position)
            => MapService.IsFieldEmpty(position);

        private void Spawn(Vector2Int position)
        {
            // Occupied positions are skipped silently, so a drag over existing buildings places
            // fields only in the gaps.
            if (!MapService.IsFieldEmpty(position)) return;

            var field = Instantiate(model.prefab);
            field.SetUp(model, new FarmfieldState(model, StateService.GetUniqueId(), 0, ConstructionService.GetConstructionCostFor(model)));
            field.Place(position.ToWorld());
        }

        protected override void OnCancel()
        {
            UnHighlightGrass();
        }

        private void HighlightGrass()
        {
            foreach (var field in MapService.Fields.objects)
            {
                // Non-grass or occupied tiles get their mark cleared, so only tiles where a field
                // can go show the colour.
                if (IsFreeGrass(field))
                    field.Mark(highlightColor, false);
                else
                    field.UnMark();
            }
        }

        private void UnHighlightGrass()
        {
            foreach (var field in MapService.Fields.objects)
                field.UnMark();
        }

        private bool IsFreeGrass(Field field)
            => field.Type == FieldType.Grass
            && ConstructionService.IsGridEmpty(field.X, field.Y);
    }
}
