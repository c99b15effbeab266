/*
 * A map resource's model name, grid field, glade-edge flag and mark.
 */
using System;
using UnityEngine;

namespace Rendania.Model.State
{
    [Serializable]
    public class NaturalResourceState
    {
        public string model;
        public Vector2Int field;
        public bool isGladeEdge;
        public bool marked;
    }
}
