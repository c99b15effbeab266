using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using Pathfinding;
using Rendania.Orders.Controllers;
using Rendania.Buildings.UI;
using Rendania.Buildings.UI.Trade;
using Rendania.Characters.UI;
using Rendania.MapTools;
using Rendania.Services;
using Rendania.View;
using Rendania.View.Cameras;
using Rendania.View.HUD;
using Rendania.View.HUD.Conditions;
using Rendania.View.HUD.Result;
using Rendania.View.UI.Wiki;
using Rendania.WorldMap.UI;
using UniRx;
using UnityEngine;

namespace Rendania.Controller
{
    // Root of the game scene: creates and loads the game services, then starts the game
    public class GameController : MB
    {
        public static GameController Instance { get; private set; }

        public GameServices GameServices { get; private set; }
        public Camera MainCamera { get; private set; }
        public CameraController CameraController { get; private set; }
        public RectTransform HUD { get; private set; }
        public Camera OverlayCamera => BlackboardService.OverlayCamera.Value;

        /// <summary>
        /// Fires once the game services are loaded; true for a new game.
        /// </summary>
        public Subject<bool> OnGameStarted { get; } = new Subject<bool>();

        void Awake()
        {
            Instance = this;
            GameServices = new GameServices();
            GameServices.CreateServices();
            gameObject.AddComponent<AnalyticsFlusher>();
        }

        /// <summary>
        /// A game that cannot be loaded offers a new game or the menu.
        /// </summary>
        public async UniTask Load()
        {
            try
            {
                await GameServices.Load();
            }
            catch ( Exception e )
            {
                Log.Exception( e );
                ViewFactory.Create<ErrorPopup>( transform ).Show( ErrorPopupMode.Generic );
                return;
            }
            CreateViews();
            Log.Info( "[Game] Game started" );
            // The views listen from their Start, a frame on, when another game may have replaced this one
            var isNew = Serviceable.WasNotLoaded;
            await UniTask.Yield( PlayerLoopTiming.Update, default );
            OnGameStarted.OnNext( isNew );
        }

        /// <summary>
        /// The engine's scene holds the HUD, its popups and the shared tooltips; here they are made in code.
        /// </summary>
        void CreateViews()
        {
            var hud = HUD = (RectTransform)new GameObject( "HUD" ).transform;
            hud.SetParent( transform );
            CreateWorldView();
            ViewFactory.Create<GameCursorController>( transform );
            ViewFactory.Create<AutopauseController>( transform );
            ViewFactory.Create<DestroyBuildingButton>( hud );
            ViewFactory.Create<OrdersController>( transform );
            ViewFactory.Create<DifficultyHUD>( hud );
            ViewFactory.Create<FirePanel>( hud );
            ViewFactory.Create<SeasonRewardsButton>( hud );
            var speeds = ViewFactory.Create<TimeScalePanel>( hud ).transform;
            foreach ( var speed in TimeScaleService.Speeds )
                ViewFactory.Set( ViewFactory.Create<TimeScaleSlot>( speeds ), "timeScale", speed );
            ViewFactory.Create<OrdersPopupButton>( hud );
            ViewFactory.Create<TrendsPopupButton>( hud );
            ViewFactory.Create<ResolvePopupButton>( hud );
            ViewFactory.Create<ConditionsHUD>( hud );
            ViewFactory.Create<GlobalFireIndicator>( hud );
            ViewFactory.Create<RacesStatsHUD>( hud );
            ViewFactory.Create<RacesPointer>( hud );
            CreateTradeButtons( hud );
            ViewFactory.Create<SavingBlend>( hud );
            ViewFactory.Create<SaveIOErrorPopup>( hud );
            ViewFactory.Create<CartPanel>( hud );
            ViewFactory.Create<WorkshopPanel>( hud );
            ViewFactory.Create<HarvestAreaSelector>( transform );
            ViewFactory.Create<FieldsPlanner>( transform );
            var roads = ViewFactory.Create<RoadPlanner>( transform );
            ViewFactory.Set( roads, "seeker", roads.gameObject.AddComponent<Seeker>() );
            CreateResultPopup( hud );
            CreateWiki( hud );
            foreach ( var race in Settings.Races )
                ViewFactory.Create<RacesHUDSlot>( hud ).SetUp( race, hud, PickRace, () => { } );
            foreach ( var category in Settings.GoodsCategories.Where( c => c.showOnHUD ) )
                ViewFactory.Create<GoodsCategoryHUDSlot>( hud ).SetUp( category, PickGoodsCategory, () => { } );

            foreach ( var tooltip in new Component[]
                     {
                         ViewFactory.Create<SimpleTooltip>( hud ), ViewFactory.Create<SimpleListTooltip>( hud ),
                         ViewFactory.Create<ModelTooltip>( hud ), ViewFactory.Create<SimpleWorldTooltip>( hud ),
                         ViewFactory.Create<DifficultyTooltip>( hud ), ViewFactory.Create<RaceSlotTooltip>( hud ),
                         ViewFactory.Create<HousingHUDTooltip>( hud ), ViewFactory.Create<RaceNeedTooltip>( hud )
                     } )
                GameServices.TooltipsService.Register( tooltip );
        }

        /// <summary>
        /// A race slot picks its race, for its free workers to be given work; a second click drops it.
        /// </summary>
        void PickRace( RacesHUDSlot picked )
        {
            var race = Serviceable.GameBlackboardService.PickedRace;
            race.Value = race.Value == picked.GetRaceModel() ? null : picked.GetRaceModel();
            foreach ( var slot in GetComponentsInChildren<RacesHUDSlot>() )
                if ( slot.GetRaceModel() == race.Value )
                    slot.Pick();
                else
                    slot.UnPick();
        }

        /// <summary>
        /// One goods category of the HUD is picked at a time.
        /// </summary>
        void PickGoodsCategory( GoodsCategoryHUDSlot picked )
        {
            foreach ( var slot in GetComponentsInChildren<GoodsCategoryHUDSlot>() )
                slot.Unpick();
            picked.Pick();
        }

        /// <summary>
        /// The scene's camera with its listener and post processes, the light and the fog.
        /// </summary>
        void CreateWorldView()
        {
            // It looks down at the ground from above the middle of the map, where the first glade lies
            var rig = new GameObject( "CameraRig" ).transform;
            rig.SetParent( transform );
            rig.localPosition = new Vector3( Serviceable.Biome.mapSize.x / 2f, 0f, Serviceable.Biome.mapSize.y / 2f );
            rig.localRotation = Quaternion.Euler( 90f, 0f, 0f );
            CameraController = ViewFactory.Create<CameraController>( rig );
            CameraController.transform.localPosition = new Vector3( 0f, 0f, -20f );
            MainCamera = CameraController.gameObject.AddComponent<Camera>();
            MainCamera.tag = "MainCamera";
            // The listener stands on the ground that the camera looks at
            ViewFactory.Create<Listener3D>( CameraController.transform ).transform.localPosition = new Vector3( 0f, 0f, 20f );
            ViewFactory.Create<PostProcessesAnimator>( transform );
            ViewFactory.Create<LightAnimator>( transform );
            ViewFactory.Create<FogAnimator>( transform );
        }

        static void CreateResultPopup( Transform hud )
        {
            var result = ViewFactory.Create<GameResultPopup>( hud ).transform.Find( "Content/Main/Result" );
            ViewFactory.Create<GameResultTabsPanel>( result );
            ViewFactory.Add<GameScorePanel>( result.Find( "scoreTabContent" ).gameObject );
            ViewFactory.Add<WorldEventGameResultPanel>( result.Find( "eventTabContent" ).gameObject ).SetActive( false );
        }

        /// <summary>
        /// The trade routes' counters show on their badges.
        /// </summary>
        static void CreateTradeButtons( Transform hud )
        {
            var routes = ViewFactory.Create<TradeRoutesPopupButton>( hud ).transform;
            foreach ( var counter in new[] { "toCollectCounter", "toStartCounter" } )
            {
                var badge = new GameObject( "Badge" ).transform;
                badge.SetParent( routes, false );
                routes.Find( counter ).SetParent( badge, false );
            }
            ViewFactory.Create<TraderPanelPopupButton>( hud );
            ViewFactory.Create<TraderPanel>( hud );
        }

        static void CreateWiki( Transform hud )
        {
            var wiki = ViewFactory.Create<WikiPopup>( hud );
            var content = wiki.transform.Find( "Content" );
            // The topics answer requests while the HUD stands
            ViewFactory.Create<WikiBasicPanel>( content ).transform.Find( "activeMarker" ).SetParent( hud, false );
            ViewFactory.Create<WikiEffectsPanel>( content );
            ViewFactory.Create<WikiRacesPanel>( content );
            ViewFactory.Create<WikiBuildingsPanel>( content ).transform.Find( "activeMarker" ).SetParent( hud, false );
            ViewFactory.SetUp( wiki );
        }

        void OnDestroy()
        {
            GameServices.Destroy();
            if ( Instance == this )
                Instance = null;
        }
    }
}
