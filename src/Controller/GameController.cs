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
using Rendania.View.Trends;
using Rendania.View.UI.Wiki;
using Rendania.WorldMap.UI;
using UniRx;
using UnityEngine;
using UnityEngine.Rendering;

namespace Rendania.Controller
{
    /// <summary>
    /// Root of the game scene: creates and loads the game services, then starts the game
    /// </summary>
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
            catch (Exception e)
            {
                Log.Exception(e);
                ViewFactory.Create<ErrorPopup>(transform).Show(ErrorPopupMode.Generic);
                return;
            }
            CreateViews();
            Log.Info("[Game] Game started");
            // The views listen from their Start, a frame on, when another game may have replaced this one
            var isNew = Serviceable.WasNotLoaded;
            await UniTask.Yield(PlayerLoopTiming.Update, default);
            OnGameStarted.OnNext(isNew);
        }

        /// <summary>
        /// The engine's scene holds the HUD, its popups and the shared tooltips; here they are made in code.
        /// </summary>
        void CreateViews()
        {
            // The HUD stands on the main canvas, which hides it with the rest of the UI
            var hud = HUD = (RectTransform)new GameObject("HUD").transform;
            hud.SetParent(BlackboardService.MainCanvas.Value.transform);
            CreateWorldView();
            ViewFactory.Create<GameCursorController>(transform);
            ViewFactory.Create<AutopauseController>(transform);
            ViewFactory.Create<DestroyBuildingButton>(hud);
            ViewFactory.Create<OrdersController>(transform);
            ViewFactory.Create<DifficultyHUD>(hud);
            ViewFactory.Create<FirePanel>(hud);
            ViewFactory.Create<SeasonRewardsButton>(hud);
            ViewFactory.Create<SeasonRewardsPopup>(hud);
            var speeds = ViewFactory.Create<TimeScalePanel>(hud).transform;
            foreach (var speed in TimeScaleService.Speeds)
                ViewFactory.Set(ViewFactory.Create<TimeScaleSlot>(speeds), "timeScale", speed);
            ViewFactory.Set(ViewFactory.Create<OrdersPopupButton>(hud), "animate", true);
            ViewFactory.Create<OrdersPopup>(hud);
            ViewFactory.Create<TrendsPopupButton>(hud);
            ViewFactory.Create<TrendsPopup>(hud);
            ViewFactory.Create<ResolvePopupButton>(hud);
            ViewFactory.Add<NarrowScreenUIPositioner>(ViewFactory.Create<ConditionsHUD>(hud).gameObject);
            ViewFactory.Create<GlobalFireIndicator>(hud);
            ViewFactory.Create<RacesStatsHUD>(hud);
            ViewFactory.Create<RacesPointer>(hud);
            CreateTradeButtons(hud);
            ViewFactory.Create<SavingBlend>(hud);
            ViewFactory.Create<SaveIOErrorPopup>(hud);
            ViewFactory.Create<CartPanel>(hud);
            ViewFactory.Create<WorkshopPanel>(hud);
            ViewFactory.Create<SimpleBuildingPanel>(hud);
            ViewFactory.Create<HarvestAreaSelector>(transform);
            ViewFactory.Create<FieldsPlanner>(transform);
            var roads = ViewFactory.Create<RoadPlanner>(transform);
            ViewFactory.Set(roads, "seeker", roads.gameObject.AddComponent<Seeker>());
            CreateResultPopup(hud);
            CreateWiki(hud);
            foreach (var race in Settings.Races)
                ViewFactory.Create<RacesHUDSlot>(hud).SetUp(race, hud, PickRace, () => { });
            foreach (var category in Settings.GoodsCategories.Where(c => c.showOnHUD))
                ViewFactory.Create<GoodsCategoryHUDSlot>(hud).SetUp(category, PickGoodsCategory, () => { });
            foreach (var resource in Serviceable.Biome.naturalResources)
                ViewFactory.Set(ViewFactory.Create<HarvestSlot>(hud), "model", resource).SetUp(PickHarvest);
            ViewFactory.Set(ViewFactory.Set(ViewFactory.Create<HarvestSlot>(hud), "model", Serviceable.Biome.naturalResources[0]), "isCancel", true).SetUp(PickHarvest);

            foreach (var tooltip in new Component[]
                     {
                         ViewFactory.Create<SimpleTooltip>( hud ), ViewFactory.Create<SimpleListTooltip>( hud ),
                         ViewFactory.Create<ModelTooltip>( hud ), ViewFactory.Create<SimpleWorldTooltip>( hud ),
                         ViewFactory.Create<DifficultyTooltip>( hud ), ViewFactory.Create<RaceSlotTooltip>( hud ),
                         ViewFactory.Create<HousingHUDTooltip>( hud ), ViewFactory.Create<RaceNeedTooltip>( hud ),
                         ViewFactory.Create<TimeTooltip>( hud )
                     })
            {
                GameServices.TooltipsService.Register(tooltip);
                // The scene holds them hidden until something shows them
                tooltip.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A race slot picks its race, for its free workers to be given work; a second click drops it.
        /// </summary>
        void PickRace(RacesHUDSlot picked)
        {
            var race = Serviceable.GameBlackboardService.PickedRace;
            race.Value = race.Value == picked.GetRaceModel() ? null : picked.GetRaceModel();
            foreach (var slot in HUD.GetComponentsInChildren<RacesHUDSlot>())
                if (slot.GetRaceModel() == race.Value)
                    slot.Pick();
                else
                    slot.UnPick();
        }

        /// <summary>
        /// A harvest slot starts the harvest tool with its request, or hands the tool its request; picked again, it
        /// ends the tool.
        /// </summary>
        void PickHarvest(HarvestSlot picked)
        {
            var request = Serviceable.ResourcesService.CurrentHarvestRequest;
            var again = request.Value != null && request.Value.goodName == picked.Model.RefGoodName && request.Value.isCancel == picked.IsCancel;
            if (!again)
                request.Value = new HarvestRequest { goodName = picked.Model.RefGoodName, isCancel = picked.IsCancel };
            if (again || !Serviceable.ModeService.HarvestMode.Value)
                Serviceable.ModeService.HarvestButtonClicked();
            foreach (var slot in HUD.GetComponentsInChildren<HarvestSlot>())
                if (slot == picked && !again)
                    slot.Pick();
                else
                    slot.UnPick();
        }

        /// <summary>
        /// One goods category of the HUD is picked at a time.
        /// </summary>
        void PickGoodsCategory(GoodsCategoryHUDSlot picked)
        {
            foreach (var slot in HUD.GetComponentsInChildren<GoodsCategoryHUDSlot>())
                slot.Unpick();
            picked.Pick();
        }

        /// <summary>
        /// The scene's camera with its listener and post processes, the light and the fog.
        /// </summary>
        void CreateWorldView()
        {
            // It looks down at the ground from above the middle of the map, where the first glade lies
            var rig = new GameObject("CameraRig").transform;
            rig.SetParent(transform);
            rig.localPosition = new Vector3(Serviceable.Biome.mapSize.x / 2f, 0f, Serviceable.Biome.mapSize.y / 2f);
            rig.localRotation = Quaternion.Euler(90f, 0f, 0f);
            CameraController = ViewFactory.Create<CameraController>(rig);
            CameraController.transform.localPosition = new Vector3(0f, 0f, -20f);
            MainCamera = CameraController.gameObject.AddComponent<Camera>();
            MainCamera.tag = "MainCamera";
            // The listener stands on the ground that the camera looks at
            ViewFactory.Create<Listener3D>(CameraController.transform).transform.localPosition = new Vector3(0f, 0f, 20f);
            // Its volume holds the scene's post-process profile
            ViewFactory.Create<PostProcessesAnimator>(transform).GetComponentInChildren<Volume>(true).profile = Resources.Load<VolumeProfile>("PostProcesses/Game");
            ViewFactory.Create<LightAnimator>(transform);
            ViewFactory.Create<FogAnimator>(transform);
        }

        static void CreateResultPopup(Transform hud)
        {
            var result = ViewFactory.Create<GameResultPopup>(hud).transform.Find("Content/Main/Result");
            ViewFactory.Create<GameResultTabsPanel>(result);
            ViewFactory.Add<GameScorePanel>(result.Find("scoreTabContent").gameObject);
            ViewFactory.Add<WorldEventGameResultPanel>(result.Find("eventTabContent").gameObject).SetActive(false);
        }

        /// <summary>
        /// The trade routes' counters show on their badges.
        /// </summary>
        static void CreateTradeButtons(Transform hud)
        {
            var routes = ViewFactory.Create<TradeRoutesPopupButton>(hud).transform;
            foreach (var counter in new[] { "toCollectCounter", "toStartCounter" })
            {
                var badge = new GameObject("Badge").transform;
                badge.SetParent(routes, false);
                routes.Find(counter).SetParent(badge, false);
            }
            ViewFactory.Create<TradeRoutesPopup>(hud);
            var trader = ViewFactory.Create<TraderPanelPopupButton>(hud).GetComponent<SimpleTooltipTrigger>();
            ViewFactory.Set(trader, "headerKey", "GameUI_TraderPanelButton_NoTradingPostTooltip_Header");
            ViewFactory.Set(trader, "descKey", "GameUI_TraderPanelButton_NoTradingPostTooltip_Desc");
            ViewFactory.Create<TraderPanel>(hud);
        }

        static void CreateWiki(Transform hud)
        {
            var wiki = ViewFactory.Create<WikiPopup>(hud);
            var content = wiki.transform.Find("Content");
            // The topics answer requests while the HUD stands; each category's button names it
            Name(ViewFactory.Create<WikiBasicPanel>(content), "Basics").transform.Find("activeMarker").SetParent(hud, false);
            Name(ViewFactory.Create<WikiEffectsPanel>(content), "Effects");
            Name(ViewFactory.Create<WikiRacesPanel>(content), "Races");
            Name(ViewFactory.Create<WikiBuildingsPanel>(content), "Buildings").transform.Find("activeMarker").SetParent(hud, false);
            ViewFactory.SetUp(wiki);
        }

        static T Name<T>(T panel, string category) where T : WikiCategoryPanel
        {
            panel.tooltipText.key = "GameUI_WikiPopup_Category_" + category;
            return panel;
        }

        void OnDestroy()
        {
            if (HUD != null)
                Destroy(HUD.gameObject);
            GameServices.Destroy();
            if (Instance == this)
                Instance = null;
        }
    }
}
