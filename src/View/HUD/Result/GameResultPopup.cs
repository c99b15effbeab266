/*
 * Polls the game objectives and, once the game is won or lost, shows the end-of-game popup.
 * Showing it locks the time scale, registers the popup as backable, and fills texts, sound, the
 * progression panel and the sealed-biome layout. The menu button marks the game finished, saves,
 * then opens seal credits or the world map. The continue button appears only after a win outside
 * ironman and tutorials. It asks for confirmation, saves, releases the time lock, unregisters and
 * destroys the popup. Finish is shared by both buttons: it disables the continue button and saves
 * every state store.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Rendania.Model.Sound;

namespace Rendania.View.HUD.Result
{
    public class GameResultPopup : Popups.Popup, IBackable
    {
        [HeaderAttribute("Settings")]
        [SerializeField] private float defaultResultLeft = 590;
        [SerializeField] private float saledBiomeResultLeft = 650;

        [SerializeField] private Button menuButton;
        [SerializeField] private Button continueButton;

        [SerializeField] private TMP_Text headerText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private TMP_Text menuButtonText;
        [SerializeField] private GameProgressionPanel progressionPanel;
        [SerializeField] private DecisionPopup decisionPopup;
        [SerializeField] private RectTransform resultRect;
        [SerializeField] private GameObject sealedBiomeContent;

        /// <summary>
        /// Set by Show so that SelfUpdate stops reacting to the objective flags after the popup has
        /// appeared.
        /// </summary>
        private bool isShown;

        #region Main

        protected override void Start()
        {
            base.Start();

            StartButtons();

            // SetUp reads StateService, so it waits until the game is ready.
            CallWhenGameReady(SetUp);
        }

        private void SetUp()
        {
            // SaveProgress sets finished before saving, so a game loaded after its result was
            // shown never starts polling again.
            if (IsGameFinished()) return;

            // executeImmediately makes the first objective check happen now rather than on the
            // next update.
            SetUpUpdate(SelfUpdate, executeImmediately: true);
        }

        #endregion

        #region Buttons

        private void StartButtons()
        {
            menuButton.onClick.AddListener(() => BackToWorldMap().Forget());
            continueButton.onClick.AddListener(() => ContinueGame().Forget());
        }

        private async UniTask BackToWorldMap()
        {
            // Clearing hasActiveGame before Finish means the meta state saved inside SaveProgress
            // already records that no game is active.
            MarkGameFinished();
            await Finish();
            LoadNextScene();
        }

        private void LoadNextScene()
        {
            // Last-seal credits are checked before the regular seal credits; the first match
            // returns, and the world map loads only when neither applies. GetCurrentSeal returns
            // null outside sealed biomes.
            if (MB.CreditsService.ShouldShowLastSealCredits(GetCurrentSeal()))
            {
                MB.CreditsService.ShowLastSealCredits();
                return;
            }

            if (MB.CreditsService.ShouldShowSealCredits(GetCurrentSeal()))
            {
                MB.CreditsService.ShowSealCredits();
                return;
            }

            MB.Controller.LoadWorldMap().Forget();
        }

        private Model.WorldSealModel GetCurrentSeal()
        {
            if (!GameMB.GameSealService.IsSealedBiome()) return null;
            return GameMB.GameSealService.GetCurrentWorldSeal();
        }

        private async UniTask ContinueGame()
        {
            // If the player declines, nothing is saved and the popup stays open.
            if (!await decisionPopup.Show(GetText("GameUI_BuildingRemovalPopup_Header"), GetText("GameUI_GameResult_Won_ContinuePopup_Description"))) return;
            await Finish();

            // Undoes both steps of BlockGame: the time scale lock taken by this popup and its
            // backable registration.
            GameMB.TimeScaleService.Release(this, restorePrevious: true);
            MB.BackableService.Unregister(this);
            Hide();

            Destroy();
        }

        #endregion

        #region Show Result

        private void SelfUpdate()
        {
            if (isShown) return;

            if (HasWon())
            {
                Show(hasWon: true);
            }

            if (HasLost())
            {
                Show(hasWon: false);
            }
        }

        private bool HasWon() => GameMB.StateService.GameObjectives.hasWon;
        private bool HasLost() => GameMB.StateService.GameObjectives.hasLost;

        private void Show(bool hasWon)
        {
            isShown = true;

            BlockGame();
            SetUpContent(hasWon);
            SetUpProgression();
            PlayResultSound();
            SetUpDynamicTexts(hasWon);
            SetUpSealedBiomeContent();
            AnimateShow();
        }

        private void BlockGame()
        {
            // The lock is keyed by this popup so that ContinueGame can release it later; its input
            // callback does nothing.
            GameMB.TimeScaleService.Lock(this, OnLockInput, false);
            MB.BackableService.Register(this);
        }

        private void SetUpContent(bool hasWon)
        {
            content.SetActive(true);
            // The continue button shows only after a win, outside ironman, and outside any
            // tutorial.
            continueButton.SetActive(ShouldContiniueButtonBeActive(hasWon));
        }

        private bool ShouldContiniueButtonBeActive(bool hasWon)
        {
            return hasWon && !MB.IsIronman && !MB.TutorialService.IsAnyTutorial(GameMB.Biome);
        }

        private void SetUpDynamicTexts(bool hasWon)
        {
            // Uses the tutorial variant of the menu button label until the main tutorial is
            // finished.
            menuButtonText.text = GetText(MB.TutorialService.IsMainFinished() ? "GameUI_GameResult_MenuButton" : "GameUI_GameResult_MenuButton_Tutorial");
            headerText.text = GetText(hasWon ? GetWonHeader() : GetLostHeader());
            descText.text = GetText(hasWon ? GetWonDesc() : GetLostDesc());
        }

        private string GetWonHeader()
        {
            if (!GameMB.GameSealService.IsSealedBiome()) return "GameUI_GameResult_Won_Header";
            return "GameUI_GameResult_Won_Seal_Header";
        }

        private string GetLostHeader()
        {
            if (!GameMB.GameSealService.IsSealedBiome()) return "GameUI_GameResult_Lost_Header";
            return "GameUI_GameResult_Lost_Seal_Header";
        }

        private string GetWonDesc()
        {
            // The tutorial checks come first, so a tutorial biome gets its tutorial text even if
            // it were sealed.
            if (MB.TutorialService.IsFirstTutorial(GameMB.Biome)) return "GameUI_GameResult_Won_Tutorial_Description";
            if (MB.TutorialService.IsSecondTutorial(GameMB.Biome)) return "GameUI_GameResult_Won_Tutorial2_Description";
            if (!GameMB.GameSealService.IsSealedBiome()) return "GameUI_GameResult_Won_Description";
            return "GameUI_GameResult_Won_Seal_Description";
        }

        private string GetLostDesc()
        {
            if (!GameMB.GameSealService.IsSealedBiome()) return "GameUI_GameResult_Lost_Description";
            return "GameUI_GameResult_Lost_Seal_Description";
        }

        private void SetUpSealedBiomeContent()
        {
            sealedBiomeContent.SetActive(GameMB.GameSealService.IsSealedBiome());
            // Sealed biomes also show the extra sealed content, which is why the result rect uses
            // a different left inset there.
            resultRect.SetLeft(GameMB.GameSealService.IsSealedBiome() ? saledBiomeResultLeft : defaultResultLeft);
        }

        private void SetUpProgression()
        {
            progressionPanel.SetUp().Forget();
        }

        #endregion

        private void OnLockInput()
        {
        }

        /// <summary>
        /// Registered as backable while shown, but a back input has no effect on this popup.
        /// </summary>
        public void Back()
        {
        }

        #region Finish

        private async UniTask Finish()
        {
            DisableButtons();
            // Only the continue button is disabled; the menu button stays interactable during the
            // save.
            await SaveProgress();
        }

        private void MarkGameFinished()
        {
            MB.MetaStateService.Gameplay.hasActiveGame = false;
        }

        private void DisableButtons()
        {
            continueButton.interactable = false;
        }

        private async UniTask SaveProgress()
        {
            // Set before SaveState so the saved game state carries it and SetUp skips polling on
            // reload.
            GameMB.StateService.GameObjectives.finished = true;
            // Only the game state save is awaited; the meta, world and profile saves are called
            // synchronously after it.
            await GameMB.StateService.SaveState();
            MB.MetaStateService.SaveState();
            MB.WorldStateService.SaveState();
            MB.ProfilesService.SaveProfiles();
        }

        private bool IsGameFinished() => GameMB.StateService.GameObjectives.finished;

        #endregion

        protected override GameObject GetMainParent() => content.gameObject;

        private void PlayResultSound()
        {
            // Decides between win and loss sounds from the stored objective flag, not from the
            // argument Show received.
            MB.SoundsManager.PlaySoundEffect(HasWon() ? GetWinSound() : GetLostSound());
        }

        private SoundModel GetWinSound()
        {
            if (!GameMB.GameSealService.IsSealedBiome()) return MB.Sounds.GameWon;
            return MB.Sounds.SealedBiomeWin;
        }

        private SoundModel GetLostSound()
        {
            if (!GameMB.GameSealService.IsSealedBiome()) return MB.Sounds.GameLost;
            return MB.Sounds.SealedBiomeLost;
        }

        protected override void EditorSetUp()
        {
            base.EditorSetUp();

            this.EnsureComponent(headerText, out headerText, "Content/Header", 0);
            this.EnsureComponent(decisionPopup, out decisionPopup, "Content/DecisionPopup", 0);
            this.EnsureComponent(descText, out descText, "Content/Desc", 0);
            this.EnsureComponent(menuButton, out menuButton, "Content/Buttons/MenuButton", 0);
            this.EnsureComponent(menuButtonText, out menuButtonText, "Content/Buttons/MenuButton/Text", 0);
            this.EnsureComponent(continueButton, out continueButton, "Content/Buttons/ContinueButton", 0);
            this.EnsureComponent(progressionPanel, out progressionPanel, "Content/ProgressionPanel", 0);
            this.EnsureComponent(resultRect, out resultRect, "Content/Main/Result", 0);
            EnsureComponent(sealedBiomeContent, out sealedBiomeContent, "Content/Main/Result/SealedBiomeContent", 0);
        }
    }
}
