/*
 * Decides which credits to show and records in the meta state which ones have played, so each
 * seal-triggered roll plays once. Showing a later tier also marks the earlier ones: last-seal
 * credits set the first-seal flag, and ironman credits set both. Before the credits load, the
 * blackboard is given the scene to load afterwards. For regular credits this is the world map, and
 * for menu credits it is the menu.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model;

namespace Rendania.Services
{
    public class CreditsService : MetaService, ICreditsService
    {
        Rendania.Model.State.CreditsState State => MetaStateService.Credits;
        Rendania.Model.Configs.CreditsConfig Config => Settings.creditsConfig;

        /// <summary>
        /// Ironman runs never get seal credits, and only the configured first seal triggers them,
        /// once.
        /// </summary>
        public bool ShouldShowSealCredits(WorldSealModel seal)
        {
            if (IsIronman)
                return false;
            
            if (State.sealCreditsShown)
                return false;

            if (seal != Config.firstCreditsSeal)
                return false;

            return true;
        }

        public bool ShouldShowLastSealCredits(WorldSealModel seal)
        {
            if (IsIronman)
                return false;
            
            if (State.lastSealCreditsShown)
                return false;

            if (seal != Config.lastSeal)
                return false;

            return true;
        }

        /// <summary>
        /// Unlike the seal checks, this does not look at IsIronman; only the shown flag decides.
        /// </summary>
        public bool ShouldShowIronmanCredits()
        {
            if (State.ironmanCreditsShown)
                return false;

            return true;
        }

        public void ShowSealCredits()
        {
            State.sealCreditsShown = true;
            LoadRegularCredits();
        }

        public void ShowLastSealCredits()
        {
            State.sealCreditsShown = true;
            State.lastSealCreditsShown = true;
            LoadRegularCredits();
        }

        public void ShowIronmanCredits()
        {
            State.sealCreditsShown = true;
            State.lastSealCreditsShown = true;
            State.ironmanCreditsShown = true;
            LoadRegularCredits();
        }

        public void ShowMenuCredits()
        {
            LoadMenuCredits();
        }

        void LoadRegularCredits()
        {
            // The follow-up scene is stored before LoadCredits starts, so it is already set when
            // credits load.
            BlackboardService.PostCreditsSceneSource.Value = Controller.LoadWorldMap;
            Controller.LoadCredits();
        }

        void LoadMenuCredits()
        {
            BlackboardService.PostCreditsSceneSource.Value = Controller.LoadMenu;
            Controller.LoadCredits();
        }
    }
}
