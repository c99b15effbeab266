using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Model.Narration;
using Rendania.Narration.UI;
using Rendania.Services;
using Rendania.Sound;
using Rendania.View;
using Rendania.View.Cameras;
using Rendania.WorldMap;
using UniRx;
using UnityEngine;

namespace Rendania.Controller
{
    /// <summary>
    /// Root of the world map scene: creates and loads the world's services, then makes its views in code
    /// </summary>
    public class WorldController : MB
    {
        readonly List<IService> services = new List<IService>();
        Action loadingCallback;
        BranchModel branchToOffer;

        public static WorldController Instance { get; private set; }

        public bool Loaded { get; private set; }
        public Camera MainCamera { get; private set; }
        public ICapitalService CapitalService { get; private set; }
        public IWorldBlackboardService WorldBlackboardService { get; private set; }
        public IWorldInputService WorldInputService { get; private set; }
        public IWorldMapService WorldMapService { get; private set; }

        void Awake()
        {
            Instance = this;
            CapitalService = Add(new CapitalService());
            WorldBlackboardService = Add(new WorldBlackboardService());
            WorldInputService = Add(new WorldInputService());
            WorldMapService = Add(new WorldMapService());
        }

        T Add<T>(T service) where T : IService
        {
            services.Add(service);
            return service;
        }

        public async UniTask Load()
        {
            CreateViews();
            await new ServicesLoader(services).Load();
            Log.Info("[Loading] World Services loading completed!");
            Loaded = true;
            loadingCallback?.Invoke();
            loadingCallback = null;
            // The views start first
            await UniTask.Yield(PlayerLoopTiming.Update, GetDestroyToken());
            OpenNarration();
        }

        /// <summary>
        /// The rewards that the last game earned are granted as the map opens; a player who has not picked the
        /// narration's hand is asked for it, and the home that then opens offers the narration's branch.
        /// </summary>
        void OpenNarration()
        {
            MetaPerksService.GrantRewards();
            if (MetaStateService.Narration.handType >= 0)
                return;

            branchToOffer = Resources.Load<BranchModel>("Narration/Welcome");
            WorldBlackboardService.GenderPickPopupRequested.OnNext();
        }

        /// <summary>
        /// Callbacks added after loading run at once.
        /// </summary>
        public void AddLoadingCallback(Action callback)
        {
            if (Loaded) callback();
            else loadingCallback += callback;
        }

        /// <summary>
        /// The engine's scene holds the world's camera, its music and the narration's views; here they are
        /// made in code. The controller pans over the map's plane; its child camera looks at the plane from
        /// before it, at the depth that zooms.
        /// </summary>
        void CreateViews()
        {
            var camera = new GameObject("Camera").transform;
            camera.SetParent(ViewFactory.Create<WorldCameraController>(transform).transform, false);
            camera.localPosition = new Vector3(0f, 0f, -14f);
            MainCamera = camera.gameObject.AddComponent<Camera>();
            ViewFactory.Create<WorldMusicPlayer>(transform);
            CreateGenderPick();
            CreateHome();
        }

        /// <summary>
        /// The popup offers both hands: its first slot (the man's) and the woman's.
        /// </summary>
        void CreateGenderPick()
        {
            var popup = ViewFactory.Create<GenderPickPopup>(transform);
            var content = popup.transform.Find("Content");
            popup.transform.Find(nameof(GenderPickSlot)).SetParent(content, false);
            ViewFactory.Set(ViewFactory.Create<GenderPickSlot>(content), "gender", NarrationHandType.Woman);
            ViewFactory.Set(popup, "slots", null);
            ViewFactory.SetUp(popup);
        }

        /// <summary>
        /// The player's home shows the decorations unlocked when it is made and when it opens, and a branch waiting
        /// to be offered; the branch's panel waits hidden until then.
        /// </summary>
        void CreateHome()
        {
            var home = new GameObject("Home").transform;
            home.SetParent(transform);
            var decoration = ViewFactory.Create<HomeDecoration>(home);
            ViewFactory.Set(decoration, "model", Resources.Load<CapitalHomeDecorationModel>("HomeDecorations/Banner"));
            decoration.SetUp();
            AddLoadingCallback(() => WorldBlackboardService.HomePopupRequested.Subscribe(_ => decoration.SetUp()).AddTo(this));
            var branch = ViewFactory.Create<BranchPanel>(transform);
            branch.Hide();
            AddLoadingCallback(() => WorldBlackboardService.HomePopupRequested.Where(_ => branchToOffer != null).Subscribe(_ =>
            {
                branch.SetUp(branchToOffer);
                branchToOffer = null;
            }).AddTo(this));
        }

        void OnDestroy()
        {
            services.ForEach(s => s.OnDestroy());
            if (Instance == this)
                Instance = null;
        }
    }
}
