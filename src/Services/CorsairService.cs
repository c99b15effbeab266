/*
 * Connects to the Corsair game SDK during service loading when the plugins config enables it, then
 * forwards state and event keys to the client. Setup runs in a fixed order: get the client,
 * perform the handshake, request control, then set the game. The ready flag is set only if all
 * four steps succeed, and a setup failure is logged as a warning without failing loading. Every
 * forwarding call does nothing until ready is set, and any client exception clears ready again.
 */
using Corsair.GameSDK;
using Cysharp.Threading.Tasks;

namespace Rendania.Services
{
    public class CorsairService : Service, ICorsairService
    {
        /// <summary>
        /// Because InitPlugin runs only from OnLoading, ready stays false for the rest of the
        /// session once a call has failed.
        /// </summary>
        bool ready;
        CgSdkClient client;

        protected override UniTask OnLoading()
        {
            Init();
            return base.OnLoading();
        }

        void Init()
        {
            if (!ShouldBeActive())
                return;

            InitPlugin();
        }

        void InitPlugin()
        {
            try
            {
                // Setup is skipped once it has succeeded, so a repeated load does not handshake
                // again.
                if (ready)
                    return;

                CreateClient();
                PerformHandshake();
                SetGame();
                ready = true;
                Log.Info("[COR] Init sucess");
            }
            catch (System.Exception ex)
            {
                Log.Warning($"[COR] Init failed: {ex}");
            }
        }

        bool ShouldBeActive()
        {
            return Settings.pluginsConfig.corsairActive;
        }

        void CreateClient()
        {
            client = CgSdkClient.GetInstance();
        }

        void PerformHandshake()
        {
            client.PerformProtocolHandshake();
        }

        void SetGame()
        {
            client.RequestControl();
            client.SetGame("AgainstTheStorm");
        }

        /// <summary>
        /// Each key goes through the single-key overload, so the ready and IsNone checks apply to
        /// every key separately.
        /// </summary>
        public void SetState(string[] keys)
        {
            foreach (var key in keys)
                SetState(key);
        }

        public void SetState(string key)
        {
            if (!ready)
                return;

            // A key for which IsNone holds is skipped without calling the SDK.
            if (key.IsNone())
                return;

            try
            {
                client.SetState(key);
            }
            catch(System.Exception ex)
            {
                Log.Error(ex);
                ready = false;
            }
        }

        public void SetEvent(string key)
        {
            if (!ready)
                return;

            if (key.IsNone())
                return;

            try
            {
                client.SetEvent(key);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
                ready = false;
            }
        }

        public void ClearState(string[] keys)
        {
            foreach (var key in keys)
                ClearState(key);
        }

        public void ClearState(string key)
        {
            if (!ready)
                return;

            if (key.IsNone())
                return;

            try
            {
                client.ClearState(key);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
                ready = false;
            }
        }
    }
}
