using System;
using Rendania.MapObjects;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IResourcesService : IService
    {
        Vector2Int LastRemovedResource { get; }
        IObservable<NaturalResource> OnResourceRemoved { get; }
    }

    // The natural resources of the map and the field of the last one cut down
    public class ResourcesService : GameService, IResourcesService
    {
        readonly Subject<NaturalResource> onResourceRemoved = new Subject<NaturalResource>();

        public Vector2Int LastRemovedResource { get; private set; }
        public IObservable<NaturalResource> OnResourceRemoved => onResourceRemoved;
    }
}
