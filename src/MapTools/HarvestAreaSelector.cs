/*
 * Draws a circular brush that follows the pointer in harvest mode and marks or unmarks natural
 * resources of the requested good inside it. Turning harvest mode on shows the brush and starts a
 * per-frame routine that updates size, material, position, highlights and the cylinder. Turning it
 * off disposes the routine, hides the brush and clears the current harvest request. The More
 * modifier switches to altRadius and snaps to a cell center. Alternative swaps marking and
 * cancelling, and Control leaves glade-edge resources unmarked. Show and Hide also lock and
 * release the pointer through the blackboard.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Controller;
using Rendania.MapObjects;
using Rendania.Services;
using UnityEngine;
using UniRx;

namespace Rendania.MapTools
{
    public class HarvestAreaSelector : GameMB
    {
        [SerializeField] private GameObject content;
        [SerializeField] private Transform toMove;
        [SerializeField] private Transform toScale;
        /// <summary>
        /// Brush radius without the More modifier. altRadius is used while More is held.
        /// </summary>
        [SerializeField] private float radius = 2;
        [SerializeField] private float altRadius = 1;
        [SerializeField] private MeshRenderer meshRenderer;
        [SerializeField] private MeshRenderer cylinder;

        [Header("Manual Refs")] [SerializeField]
        private Material defaultMaterial;

        [SerializeField] private Material cancelMaterial;
        [SerializeField] private Material cylinderTreeMaterial;
        [SerializeField] private Material cylinderEmptyMaterial;

        /// <summary>
        /// Read every frame while the routine runs. CancelHarvesting disposes the routine before it
        /// sets the request to null.
        /// </summary>
        private string Current => ResourcesService.CurrentHarvestRequest.Value.goodName;

        /// <summary>
        /// Natural resources keyed by their grid cell, used for lookups during highlighting.
        /// </summary>
        private Dictionary<Vector2Int, NaturalResource> Map => ResourcesService.NaturalResources;

        /// <summary>
        /// Not null while the per-frame routine is active. It stops repeated harvest-mode signals
        /// from adding a second subscription.
        /// </summary>
        private System.IDisposable routine;

        /// <summary>
        /// The radius chosen this frame by UpdateSize, read by UpdateHighlight.
        /// </summary>
        private float activeRadius;

        private void Start()
        {
            Subscribe();
            Hide();
        }

        private void Show()
        {
            content.SetActive(true);
            GameBlackboardService.OnPointerLocked.OnNext(this);
        }

        private void Hide()
        {
            content.SetActive(false);
            GameBlackboardService.OnPointerReleased.OnNext(this);
        }

        private void UpdateColor()
        {
            meshRenderer.sharedMaterial = IsCancel() ? cancelMaterial : defaultMaterial;
        }

        private void Subscribe()
        {
            ModeService
                .HarvestMode
                .Where(isOn => isOn)
                .Subscribe(_ => OnHarvestingStarted())
                .AddTo(this);

            ModeService
                .HarvestMode
                .Where(isOn => isOn == false)
                .Subscribe(_ => CancelHarvesting())
                .AddTo(this);
        }

        private void OnHarvestingStarted()
        {
            // A second true value while already running does nothing.
            if (routine != null)
                return;

            Show();
            routine = RXService
                .EveryUpdate()
                .Subscribe(_ => SelfUpdate())
                .AddTo(this);
        }

        private void CancelHarvesting()
        {
            routine?.Dispose();
            routine = null;
            Hide();
            // Clearing the request ends the current harvest selection along with the brush.
            ResourcesService.CurrentHarvestRequest.Value = null;
        }

        private void SelfUpdate()
        {
            // Size runs before input so highlighting uses this frame's radius.
            UpdateSize();
            UpdateColor();
            UpdateInput();
            UpdateCylinder();
        }

        private void UpdateInput()
        {
            var pos = GetInputPos();
            UpdateSelection(pos);

            // The brush always follows the pointer, but resources are marked only while the mouse
            // is over the world.
            if (InputService.IsWorldMouse())
                UpdateHighlight(pos);
        }

        private static Vector3 GetInputPos()
        {
            // Without More it uses the raw pointer position. With More it uses the rounded pointer
            // cell plus V3FieldCenter, which places the brush at that cell's center.
            return !InputService.IsTriggering(InputConfig.InputModifierMore)
                ? GameInputService.PointerPosition.Value
                : GameInputService.PointerRoundedPosition.Value + Constants.V3FieldCenter;
        }

        private void UpdateCylinder()
        {
            cylinder.SetActive(InputService.IsTriggering(InputConfig.InputModifierMore));
            cylinder.sharedMaterial = GetCylinderMaterial();
        }

        private Material GetCylinderMaterial()
        {
            if (!InputService.IsTriggering(InputConfig.InputModifierMore))
                return cylinderTreeMaterial;

            var pos = GetInputPos();
            // With More held, the cylinder shows the empty material when the snapped cell has no
            // natural resource.
            return !ResourcesService.HasNaturalResource(pos.ToGrid()) ? cylinderEmptyMaterial : cylinderTreeMaterial;
        }

        private void UpdateSize()
        {
            var isAlt = InputService.IsTriggering(InputConfig.InputModifierMore);
            activeRadius = isAlt ? altRadius : radius;
            var scale = activeRadius;
            var scaleMat = toScale.localScale;
            // Keeps the current y scale and sets x and z to the radius, for example 2 normally or
            // 1 with More.
            toScale.localScale = new Vector3(scale, scaleMat.y, scale);
        }

        private void UpdateSelection(Vector3 pos)
        {
            toMove.localPosition = pos;
        }

        private void UpdateHighlight(Vector3 pos)
        {
            // Scans cell offsets from floor(-r) up to ceil(r) exclusive: -2 to 1 for r = 2, and -1
            // to 0 for r = 1. Each offset is added to the pointer and rounded to a cell.
            var min = Mathf.FloorToInt(-activeRadius);
            var max = Mathf.CeilToInt(activeRadius);

            for (var x = min; x < max; x++)
            {
                for (var y = min; y < max; y++)
                {
                    var gridPos = new Vector2Int(RoundToIntMath(pos.x + x), RoundToIntMath(pos.z + y));
                    if (!Map.TryGetValue(gridPos, out var resource))
                        continue;

                    if (resource.Model.RefGoodName != Current)
                        continue;

                    // The distance is measured in 3D from the resource center to the pointer
                    // point. Cells that fall inside the square but outside the circle are dropped.
                    if (Vector3.Distance(resource.Center, pos) > activeRadius)
                        continue;

                    // Only resources inside the brush are touched. Marks made earlier stay as the
                    // pointer moves away, so sweeping adds up a selection.
                    SwitchHighlight(resource, !IsCancel());
                }
            }
        }

        public int RoundToIntMath(float value)
        {
            return FloatExtensions.RoundToIntMath(value);
        }

        private void SwitchHighlight(NaturalResource resource, bool shouldHighlight)
        {
            if (shouldHighlight)
            {
                Mark(resource);
                return;
            }

            Unmark(resource);
        }

        private void Unmark(NaturalResource resource)
        {
            resource.Unmark();
        }

        private void Mark(NaturalResource resource)
        {
            // With Control held, glade-edge resources are unmarked instead of marked, even ones
            // marked before.
            if (IsNoEdgeMode() && IsOnEdge(resource))
            {
                resource.Unmark();
                return;
            }

            resource.Mark();
        }

        private bool IsOnEdge(NaturalResource resource)
        {
            return resource.State.isGladeEdge;
        }

        private bool IsNoEdgeMode()
        {
            return InputService.IsTriggering(InputConfig.InputModifierControl);
        }

        private bool IsCancel()
        {
            // Alternative inverts the request's own cancel flag. A cancel request with Alternative
            // held marks resources, and a normal request with it held unmarks them.
            return InputService.IsTriggering(InputConfig.InputModifierAlternative)
                ? !ResourcesService.CurrentHarvestRequest.Value.isCancel
                : ResourcesService.CurrentHarvestRequest.Value.isCancel;
        }

        private void EditorSetUp()
        {
            EnsureComponent(ref content, "Content");
            this.EnsureComponent(ref toMove, "Content/Selection");
            this.EnsureComponent(ref toScale, "Content/Selection/Circle");
            this.EnsureComponent(ref meshRenderer, "Content/ToMove/ToScale/Sprite");
            this.EnsureComponent(ref cylinder, "Content/ToMove/ToScale/Cylinder");
        }
    }
}
