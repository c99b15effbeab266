using System;
using UnityEngine;

namespace Rendania.Model.State
{
    [Serializable]
    public class BuildingState
    {
        public int id;
        public string model;
        public Vector3 position;
    }
}
