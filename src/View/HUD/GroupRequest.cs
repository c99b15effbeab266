/*
 * Base for requests that place buildings over a dragged area. Update waits for the pick mouse
 * button to go down over the world and then starts the planner. On release it hands the planner's
 * positions to the subclass's Spawn, calls onFinished and cancels the planner. Dispose runs the
 * subclass's OnCancel hook before cancelling the planner.
 */
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Services;
using Rendania.WorldMap;
using System;
using System.Collections.Generic;
using UnityEngine;
using Rendania.Controller;
using Rendania.Controller.Generator;

namespace Rendania.View.HUD
{
    public abstract class GroupRequest : Serviceable, IBuildingRequest
    {
        readonly Action onFinished;
        readonly IConstructionPlanner planner;
        /// <summary>
        /// Set on the first world mouse-down. Mouse-up is only acted on after it, so a release
        /// without a press in this request does nothing.
        /// </summary>
        bool started;

        public abstract BuildingModel Model { get; }

        public GroupRequest(IConstructionPlanner planner, Action onFinished)
        {
            this.planner = planner;
            this.onFinished = onFinished;
        }

        public void SetUp() => OnStart();

        public void Dispose()
        {
            OnCancel();
            planner.Cancel();
        }

        public void Update()
        {
            if (!started && InputService.IsWorldMouseDown(ClientPrefsService.PickMouseButton.Value))
            {
                started = true;
                planner.SetUp();
                return;
            }
            if (started && InputService.IsWorldMouseUp(ClientPrefsService.PickMouseButton.Value))
            {
                Construct(planner.GetPositions());
                planner.Cancel();
                return;
            }
        }

        private void Construct(List<Vector2Int> positions)
        {
            Spawn(positions);
            onFinished();
        }

        public string GetConstructionText()
        {
            return GetText("GameUI_LowerHUD_Texts_Drag", InputService.GetLMBText());
        }

        protected abstract void Spawn(List<Vector2Int> position);
        protected virtual void OnStart() { }
        protected virtual void OnCancel() { }
    }
}
