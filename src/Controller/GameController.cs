using Cysharp.Threading.Tasks;
using Rendania.Services;
using UniRx;

namespace Rendania.Controller
{
    // Root of the game scene: creates and loads the game services, then starts the game
    public class GameController : MB
    {
        public static GameController Instance { get; private set; }

        public GameServices GameServices { get; private set; }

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

        public async UniTask Load()
        {
            await GameServices.Load();
            Log.Info( "[Game] Game started" );
            OnGameStarted.OnNext( Serviceable.WasNotLoaded );
        }

        void OnDestroy()
        {
            GameServices.Destroy();
            if ( Instance == this )
                Instance = null;
        }
    }
}
