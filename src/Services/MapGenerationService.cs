using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Controller;
using Rendania.Controller.Generator;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Model.Orders;
using Rendania.Model.State;
using Rendania.View;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Rendania.Services
{
    public interface IMapGenerationService : IService
    {
    }

    // Lays out the game's map. A new game gets its glades, as the biome's generation model places them
    // around the first one and the effects applied by then add more there, the forest on every other field,
    // and its hearth and main storage in the first glade; then the map and every building of the state are
    // put in the scene.
    public class MapGenerationService : GameService, IMapGenerationService
    {
        MapState Map => StateService.Map;

        protected override IService[] GetDependencies() => new IService[] { StateService, BuildingsService, MapService, ResourcesService, EffectsService, BiomeService };

        protected override UniTask OnLoading()
        {
            if ( WasNotLoaded )
                Generate();

            MapService.SetUp( Map.width, Map.height );
            foreach ( var resource in Map.resources )
                ResourcesService.Spawn( resource );

            if ( WasNotLoaded )
                PlaceStartingBuildings();
            else
                foreach ( var state in StateService.Buildings.all.ToList() )
                    new BuildingCreator().Restore( state );
            foreach ( var state in StateService.Buildings.seals )
                new BuildingCreator().Restore( state );

            CreateSceneObjects();
            return base.OnLoading();
        }

        #region Glades

        void Generate()
        {
            var model = EffectsService.MapGenerationOverride.Value ?? Biome.generation;
            Map.width = Biome.mapSize.x;
            Map.height = Biome.mapSize.y;

            var initial = EffectsService.InitialGladeReplacement.Value ?? model.initialGlades.RandomElement();
            var first = ReadGlade( initial );
            Move( first, new Vector2Int( Map.width / 2, Map.height / 2 ) - GetMiddle( first ) );
            first.discovered = true;
            Map.glades.Add( first );

            for ( var i = 0; i < model.levels.Length; i++ )
                Iterate( i, model.levels[i] );
            foreach ( var extra in model.extraIterations )
                Iterate( extra.parentLevel, extra.iteration );
            foreach ( var extra in EffectsService.GetExtraGlades() )
                Iterate( 0, extra );

            PlantForest();
        }

        /// <summary>
        /// Around each glade of the parent level, a random amount of glades one after another clockwise,
        /// each at a random angle from the last and a random distance; one that does not fit is left out.
        /// </summary>
        void Iterate( int parentLevel, GladeLevel level )
        {
            foreach ( var parent in Map.glades.Where( g => g.level == parentLevel ).ToList() )
            {
                var amount = Random.Range( level.amount.x, level.amount.y + 1 );
                var angle = Random.Range( 0f, 360f );
                for ( var i = 0; i < amount; i++ )
                {
                    angle += Random.Range( level.angleRange.x, level.angleRange.y );
                    var glade = ReadGlade( level.glades.GetWeightedRandom() );
                    glade.level = parentLevel + 1;
                    var distance = GetRadius( parent ) + GetRadius( glade ) + Random.Range( level.parentOffset.x, level.parentOffset.y );
                    var direction = Quaternion.Euler( 0f, angle, 0f ) * Vector3.forward;
                    var target = GetMiddle( parent ) + new Vector2Int(
                        Mathf.RoundToInt( direction.x * distance + Random.Range( level.randomXDeviation.x, level.randomXDeviation.y ) ),
                        Mathf.RoundToInt( direction.z * distance + Random.Range( level.randomYDeviation.x, level.randomYDeviation.y ) ) );
                    Move( glade, target - GetMiddle( glade ) );
                    if ( Fits( glade ) )
                        Map.glades.Add( glade );
                }
            }
        }

        /// <summary>
        /// A glade is its danger level on the first line, then its rows of fields, '#' for a field of it,
        /// the first row the farthest from the bottom of the map.
        /// </summary>
        static GladeState ReadGlade( TextAsset asset )
        {
            var lines = asset.text.Split( '\n' ).Select( l => l.TrimEnd( '\r' ) ).Where( l => l.Length > 0 ).ToArray();
            var glade = new GladeState { dangerLevel = Enum.Parse<DangerLevel>( lines[0].Trim() ) };
            for ( var row = 1; row < lines.Length; row++ )
                for ( var x = 0; x < lines[row].Length; x++ )
                    if ( lines[row][x] == '#' )
                        glade.fields.Add( new Vector2Int( x, lines.Length - 1 - row ) );
            return glade;
        }

        static void Move( GladeState glade, Vector2Int offset )
        {
            for ( var i = 0; i < glade.fields.Count; i++ )
                glade.fields[i] += offset;
        }

        static Vector2Int GetMiddle( GladeState glade ) =>
            new Vector2Int( (int)glade.fields.Average( f => f.x ), (int)glade.fields.Average( f => f.y ) );

        static float GetRadius( GladeState glade ) => glade.fields.Max( f => Vector2Int.Distance( f, GetMiddle( glade ) ) );

        /// <summary>
        /// Inside the map, with a field of forest at least between it and every other glade.
        /// </summary>
        bool Fits( GladeState glade ) =>
            glade.fields.All( f => f.x > 0 && f.y > 0 && f.x < Map.width - 1 && f.y < Map.height - 1 ) &&
            !Map.glades.Any( other => other.fields.Any( o => glade.fields.Any( f => Mathf.Abs( f.x - o.x ) <= 1 && Mathf.Abs( f.y - o.y ) <= 1 ) ) );

        /// <summary>
        /// A resource of the biome on every field outside the glades; those next to a glade are its edge.
        /// </summary>
        void PlantForest()
        {
            var glades = new HashSet<Vector2Int>( Map.glades.SelectMany( g => g.fields ) );
            for ( var x = 0; x < Map.width; x++ )
                for ( var y = 0; y < Map.height; y++ )
                {
                    var field = new Vector2Int( x, y );
                    if ( glades.Contains( field ) )
                        continue;
                    Map.resources.Add( new NaturalResourceState
                    {
                        model = Biome.naturalResources.RandomElement().Name,
                        field = field,
                        isGladeEdge = glades.Contains( field + Vector2Int.up ) || glades.Contains( field + Vector2Int.down ) ||
                                      glades.Contains( field + Vector2Int.left ) || glades.Contains( field + Vector2Int.right )
                    } );
                }
        }

        #endregion

        /// <summary>
        /// The hearth in the middle of the first glade, the main storage beside it.
        /// </summary>
        void PlaceStartingBuildings()
        {
            var middle = GetMiddle( Map.glades[0] );
            var hearth = Settings.Buildings.OfType<HearthModel>().First();
            new BuildingCreator().CreateCompletedBuilding( hearth, middle );
            new BuildingCreator().CreateCompletedBuilding( Settings.Buildings.OfType<StorageModel>().First(), middle + new Vector2Int( hearth.size.x + 1, 0 ) );
            if ( GameSealService.IsSealedBiome() )
                CreateSeal( Settings.Buildings.OfType<SealModel>().First(), StateService.World.sealField = middle - new Vector2Int( 0, hearth.size.y + 1 ) );
        }

        /// <summary>
        /// Each kit of the seal offers its orders.
        /// </summary>
        void CreateSeal( SealModel model, Vector2Int field ) => StateService.Buildings.seals.Add( new SealState
        {
            id = StateService.GetUniqueId(),
            model = model.Name,
            finished = true,
            position = field.ToWorld(),
            kits = model.kits.Select( kit => new SealKitState
            {
                orders = kit.orders.Select( order => new OrderState { id = StateService.GetUniqueId(), model = order.Name } ).ToArray()
            } ).ToList()
        } );

        /// <summary>
        /// The fog over the glades, with the effect of a glade revealed, and the forest's animations.
        /// </summary>
        void CreateSceneObjects()
        {
            var root = GameMB.GameController.transform;
            ViewFactory.Set( ViewFactory.Create<GladesFogController>( root ), "sizes", new[]
            {
                new GladesFogController.FogParticleSize { minFields = 0, scale = 1f },
                new GladesFogController.FogParticleSize { minFields = 20, scale = 2f }
            } );
            ViewFactory.Create<ForestAnimationsController>( root );
        }
    }
}
