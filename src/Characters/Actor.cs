using Pathfinding;
using UnityEngine;

namespace Rendania.Characters
{
    /// <summary>
    /// A character that walks the map: a villager or a cart. Its look is a child object, hidden while it
    /// stays inside a building.
    /// </summary>
    public abstract class Actor : GameMB
    {
        const float ConfusionTime = 2f;

        public AILerp navAgent;
        public GameObject cargoContainer;
        public float hooksRotationSpeed = 360f;

        public abstract ActorState ActorState { get; }
        public abstract ActorView ActorView { get; }
        public abstract float BaseSpeed { get; }

        public int Id => ActorState.id;
        public Vector3 Position => transform.position;

        public virtual float GetSpeedFactor() => 1f;

        public void Pick() => OnPicked();

        protected virtual void OnPicked()
        {
        }

        public void LogInfo( object obj ) => Log.Info( $"[Actor] {obj}" );

        public void Show() => ActorView.SetActive( true );

        public void Hide() => ActorView.SetActive( false );

        public void RestorePose()
        {
            transform.position = ActorState.position;
            transform.rotation = ActorState.rotation;
        }

        /// <summary>
        /// A forced cancel of its task leaves the actor confused for a while.
        /// </summary>
        public bool IsNotConfused() => GameTime > ActorState.lastConfusion + ConfusionTime;

        void LateUpdate()
        {
            ActorState.position = transform.position;
            ActorState.rotation = transform.rotation;
        }
    }
}
