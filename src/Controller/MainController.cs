using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Controller.Meta;
using Rendania.Intro;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Services;
using Rendania.View;
using UniRx;
using UnityEngine;

namespace Rendania.Controller
{
    /// <summary>
    /// The boot object: loads the build data and settings, creates and loads the app and meta
    /// services, then loads the game scene, a new game through its intro. Scenes are made in code,
    /// one root object each.
    /// </summary>
    public class MainController : MB
    {
        const int MenuScene = 1;
        const int WorldMapScene = 2;
        const int GameScene = 3;
        const int CreditsScene = 4;
        const int IntroScene = 5;

        public static MainController Instance { get; private set; }

        public BuildData Build { get; private set; }
        public Settings Settings { get; private set; }
        public AppServices AppServices { get; private set; }
        public IMetaServices MetaServices { get; private set; }

        public Subject<int> OnSceneLoadingStarted { get; } = new Subject<int>();
        public Subject<int> OnSceneLoadingTransition { get; } = new Subject<int>();

        readonly CancellationTokenSource tokenSource = new CancellationTokenSource();
        readonly Lockable loadingScreen = new Lockable();
        GameObject scene;

        void Awake()
        {
            Instance = this;
            Build = Resources.Load<BuildData>("BuildData");
            Settings = Resources.Load<Settings>("Settings");
            Log.Info($"[Boot] {Build.platform} build");

            AppServices = new AppServices();
            AppServices.CreateServices(Build);
            MetaServices = new MetaServices();
            MetaServices.CreateServices();
            CreateOverlay();
            ViewFactory.Create<MetaTimeController>(transform);
            UniTaskScheduler.UnobservedTaskException += OnUnobservedTaskException;
            Boot().Forget();
        }

        /// <summary>
        /// A task that nothing awaits ends quietly when its game scene is gone; any other failure is logged.
        /// </summary>
        static void OnUnobservedTaskException(Exception exception)
        {
            if (!(exception is GameStoppedException))
                Log.Exception(exception);
        }

        /// <summary>
        /// The overlay camera and the main canvas live as long as the boot object
        /// </summary>
        void CreateOverlay()
        {
            var overlay = new GameObject("OverlayCamera").AddComponent<Camera>();
            overlay.transform.SetParent(transform);
            // The canvases that it renders stand at a plane distance before it
            overlay.transform.localPosition = new Vector3(0f, 0f, -100f);
            AppServices.BlackboardService.OverlayCamera.Value = overlay;
            var canvas = new GameObject("MainCanvas").AddComponent<Canvas>();
            canvas.transform.SetParent(transform);
            AppServices.BlackboardService.MainCanvas.Value = canvas.gameObject;
        }

        async UniTaskVoid Boot()
        {
            await AppServices.Load();
            await MetaServices.Load();
            if (System.IO.File.Exists(StateService.FilePath) && MetaStateService.Gameplay.hasActiveGame)
                await LoadGame();
            else
                await LoadIntro();
        }

        public CancellationToken GetToken() => tokenSource.Token;

        public UniTask LoadMenu() => LoadScene(MenuScene, "Menu");

        public async UniTask LoadWorldMap()
        {
            await LoadScene(WorldMapScene, "WorldMap");
            await scene.AddComponent<WorldController>().Load();
        }

        public void LoadCredits() => LoadCutscene<CreditsController>(CreditsScene, "Credits").Forget();

        /// <summary>
        /// The intro of a new game: it loads the game when it ends or is skipped.
        /// </summary>
        public UniTask LoadIntro() => LoadCutscene<IntroController>(IntroScene, "Intro");

        public async UniTask LoadGame()
        {
            await LoadScene(GameScene, "Game");
            await scene.AddComponent<GameController>().Load();
        }

        async UniTask LoadCutscene<T>(int index, string name) where T : MB
        {
            await LoadScene(index, name);
            ViewFactory.Create<T>(scene.transform);
            ViewFactory.Create<SkipCutscenePanel>(scene.transform);
        }

        async UniTask LoadScene(int index, string name)
        {
            Log.Info($"[Scene] Loading {name}");
            ShowLoadingScreen(this);
            OnSceneLoadingStarted.OnNext(index);
            if (scene != null)
                Destroy(scene);

            await UniTask.Yield(PlayerLoopTiming.Update, GetToken());
            OnSceneLoadingTransition.OnNext(index);
            scene = new GameObject(name);
            HideLoadingScreen(this);
        }

        public void ShowLoadingScreen(object owner) => loadingScreen.Lock(owner);

        public void HideLoadingScreen(object owner) => loadingScreen.Release(owner);

        void OnDestroy()
        {
            UniTaskScheduler.UnobservedTaskException -= OnUnobservedTaskException;
            tokenSource.Cancel();
            if (scene != null)
                Destroy(scene);
            MetaServices.Destroy();
            AppServices.Destroy();
            if (Instance == this)
                Instance = null;
        }
    }
}
