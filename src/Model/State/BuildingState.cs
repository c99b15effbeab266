/*
 * Saved base for every building kind: id, model name, placement, construction progress, occupancy,
 * cysts and perks. Subclasses add the fields their kind needs.
 */
using System;
using System.Collections.Generic;
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.State
{
    [Serializable]
    public class BuildingState
    {
        public int id;
        public string model;
        public Vector3 position;
        public int rotation;
        public bool finished;
        public float buildingProgress;
        public int builders;
        public int villagersInside;
        public bool isSleeping;
        public int cysts;
        public List<int> cystsLocks = new List<int>();
        public List<string> perks = new List<string>();

        /// <summary>
        /// The goods brought for its construction, up to its cost.
        /// </summary>
        public LimitedGoodsCollection deliveredGoods = new LimitedGoodsCollection();

        /// <summary>
        /// Lets Newtonsoft create the object before filling its fields from a save; every list
        /// still gets its initializer.
        /// </summary>
        public BuildingState()
        {
        }

        /// <summary>
        /// Keeps only the model's Name and turns the cost into the limits of deliveredGoods;
        /// position and the other fields stay at their defaults.
        /// </summary>
        public BuildingState( BuildingModel model, int id, int rotation, IEnumerable<Good> cost )
        {
            this.model = model.Name;
            this.id = id;
            this.rotation = rotation;
            deliveredGoods.SetLimits( cost );
        }
    }
}
