/*
 * Shows a grid-shaped mesh of the cells within a radius around a position. The cell list is built
 * and given to every mesh generator only on the first Show. Later Show calls with another radius
 * reuse that mesh unless SetUp is called directly.
 */
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.MapTools;
using Rendania.View.Utils;
using UnityEngine;

namespace Rendania.MapTools
{
    public class GridArea : GameMB
    {
        [SerializeField] private MeshGridShapeWithEdgesGenerator[] meshes;

        /// <summary>
        /// Set by SetUp, so Show builds the meshes only once.
        /// </summary>
        private bool ready;

        #region LifeCycle

        public void Show(float radius, Vector3 position)
        {
            if (!ready)
                SetUp(radius);

            transform.position = position;
            SetActive(true);
        }

        public void Hide()
        {
            SetActive(false);
        }

        #endregion

        public void SetUp(float radius)
        {
            foreach (var item in meshes)
            {
                item.Create(GetFieldsInArea(radius));
            }

            ready = true;
        }

        private List<Vector2Int> GetFieldsInArea(float radius)
        {
            var result = new List<Vector2Int>();
            // One range serves both axes, and its upper bound is exclusive. With radius 2, x and y
            // each run from -2 to 1, giving 16 candidate cells. Each one is kept when it lies less
            // than the radius from Constants.MinusFieldCenter.
            var minY = Mathf.FloorToInt(-radius);
            var maxY = Mathf.CeilToInt(radius);

            for (var x = minY; x < maxY; x++)
            {
                for (var y = minY; y < maxY; y++)
                {
                    if (Vector2.Distance(Constants.MinusFieldCenter, new Vector2(x, y)) < radius)
                        result.Add(new Vector2Int(x, y));
                }
            }

            return result;
        }

        public void UpdatePositon(Building building)
        {
            UpdatePositon(building.Center);
        }

        /// <summary>
        /// Sets the local position, while Show sets the world position.
        /// </summary>
        public void UpdatePositon(Vector3 position)
        {
            transform.localPosition = position;
        }

        private void EditorSetUp()
        {
            this.EnsureArray(ref meshes);
        }
    }
}
