/*
 * Keeps each natural resource object on the map indexed by its field. Spawn builds a game object
 * from a saved state, sets it up, records it by field and places it on a one-field footprint.
 * RemoveResource undoes each of those steps and drops the state from the saved map. It then may
 * reveal nearby glades and announces the removal. CurrentHarvestRequest only holds a value for
 * other code to read and set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IResourcesService : IService
    {
        Dictionary<Vector2Int, NaturalResource> NaturalResources { get; }
        ReactiveProperty<HarvestRequest> CurrentHarvestRequest { get; }
        Vector2Int LastRemovedResource { get; }
        IObservable<NaturalResource> OnResourceRemoved { get; }

        NaturalResourceModel GetModel( string name );
        bool HasNaturalResource( Vector2Int field );
        void Spawn( NaturalResourceState state );
        void RemoveResource( NaturalResource resource );
    }

    // The natural resources of the map by field, what the player asks to harvest, and the field of the
    // last one cut down
    public class ResourcesService : GameService, IResourcesService
    {
        /// <summary>
        /// Pushed from RemoveResource after all the bookkeeping is done, so subscribers find the
        /// resource gone from NaturalResources and LastRemovedResource already set.
        /// </summary>
        readonly Subject<NaturalResource> onResourceRemoved = new Subject<NaturalResource>();

        public Dictionary<Vector2Int, NaturalResource> NaturalResources { get; } = new Dictionary<Vector2Int, NaturalResource>();
        public ReactiveProperty<HarvestRequest> CurrentHarvestRequest { get; } = new ReactiveProperty<HarvestRequest>();
        public Vector2Int LastRemovedResource { get; private set; }
        public IObservable<NaturalResource> OnResourceRemoved => onResourceRemoved;

        /// <summary>
        /// Looks the model up by name in the current biome's list; First throws when no model has
        /// that name.
        /// </summary>
        public NaturalResourceModel GetModel( string name ) => Biome.naturalResources.First( r => r.Name == name );

        public bool HasNaturalResource( Vector2Int field ) => NaturalResources.ContainsKey( field );

        public void Spawn( NaturalResourceState state )
        {
            var resource = new GameObject( state.model ).AddComponent<NaturalResource>();
            resource.transform.SetParent( GameMB.GameController.transform );
            resource.SetUp( state );
            // The indexer overwrites any entry already on that field instead of throwing as Add
            // would.
            NaturalResources[state.field] = resource;
            MapService.Place( resource, state.field, Vector2Int.one );
        }

        /// <summary>
        /// Cut down: a resource on the edge of a glade opens the glade.
        /// </summary>
        public void RemoveResource( NaturalResource resource )
        {
            NaturalResources.Remove( resource.State.field );
            StateService.Map.resources.Remove( resource.State );
            MapService.Remove( resource );
            // Set before the event fires, so subscribers that read it get this resource's field.
            LastRemovedResource = resource.State.field;
            if ( resource.State.isGladeEdge )
                GladesService.RevealGladesAround( resource.State.field );
            onResourceRemoved.OnNext( resource );
            // Unity destroys the object only after the current frame's update, so subscribers of
            // the event above can still use it during their call.
            UnityEngine.Object.Destroy( resource.gameObject );
        }
    }
}
