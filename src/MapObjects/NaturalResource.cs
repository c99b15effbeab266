using Rendania.Model;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.MapObjects
{
    /// <summary>
    /// A tree or another resource that grows on a field of the map, marked by the player to be cut down
    /// </summary>
    public class NaturalResource : GameMB
    {
        public NaturalResourceModel Model { get; private set; }
        public NaturalResourceState State { get; private set; }

        public Vector3 Center => State.field.ToWorld() + Constants.V3FieldCenter;

        public void SetUp(NaturalResourceState state)
        {
            State = state;
            Model = ResourcesService.GetModel(state.model);
            transform.position = state.field.ToWorld();
        }

        public void Mark() => State.marked = true;

        public void Unmark() => State.marked = false;
    }
}
