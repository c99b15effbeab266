using System;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Characters
{
    /// <summary>
    /// What a villager or a cart keeps in the save: who it is, where it works and stands, what it carries
    /// </summary>
    [Serializable]
    public class ActorState : IIdentifiable
    {
        public int id;
        public int workId;
        public float arrivalTime;
        public float lastUpdate;
        public bool isAlive = true;
        public Good carriedGood = Good.None;
        public float lastConfusion = float.MinValue;
        public int building;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        int IIdentifiable.Id => id;
    }
}
