using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Controller;
using UnityEngine;

namespace Rendania.Services
{
    public interface IWorldMapService : IService
    {
        Dictionary<Vector3Int, Transform> FieldsMap { get; }

        void AddLoadingCallback( Action callback );
    }

    // The world map's fields by their cube coordinates: every field within the world's radius of the capital,
    // laid out as hexes on the map's plane (x and y)
    public class WorldMapService : Service, IWorldMapService
    {
        const float FieldSize = 1f;

        public Dictionary<Vector3Int, Transform> FieldsMap { get; } = new Dictionary<Vector3Int, Transform>();

        protected override UniTask OnLoading()
        {
            var radius = Settings.worldConfig.mapRadius;
            for ( var q = -radius; q <= radius; q++ )
            for ( var r = Mathf.Max( -radius, -q - radius ); r <= Mathf.Min( radius, -q + radius ); r++ )
                FieldsMap[ new Vector3Int( q, r, -q - r ) ] = CreateField( q, r );

            return UniTask.CompletedTask;
        }

        Transform CreateField( int q, int r )
        {
            var field = new GameObject( $"Field {q} {r}" ).transform;
            field.SetParent( WorldController.Instance.transform );
            field.position = new Vector3( FieldSize * 1.5f * q, FieldSize * 1.7320508f * ( r + q / 2f ), 0f );
            return field;
        }

        /// <summary>
        /// The map stands once the world's services have loaded.
        /// </summary>
        public void AddLoadingCallback( Action callback ) => WorldController.Instance.AddLoadingCallback( callback );
    }
}
