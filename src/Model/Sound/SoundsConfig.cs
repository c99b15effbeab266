using System;

namespace Rendania.Model.Sound
{
    // The sound effects that the game plays on its own events
    [Serializable]
    public class SoundsConfig
    {
        public SoundModel GameWon;
        public SoundModel GameLost;
        public SoundModel SealedBiomeWin;
        public SoundModel SealedBiomeLost;
        public SoundModel GoalUnlock;
        public SoundModel MetaRewardUnlock;
        public SoundModel WikiPopupShow;
        public SoundModel SeasonRewardsButtonShow;
        public SoundModel OrderStarted;
        public SoundModel OrderCompleted;
        public SoundRef WorldAmbient;
        public SoundRef WorldMusic;
        public SoundRef HomeAmbient;
        public SoundRef HomeMusic;
        public SoundRef[] CapitalMusicLevels;
        public SoundModel FlamethrowerLoop;
        public SoundModel BuildingPlaced;
        public SoundModel BuildingPanelShow;
        public SoundModel BuildingPanelHide;
        public SoundModel RecipeSlotMoved;
        public SoundModel RegularClick;
        public SoundModel GoodStored;

        /// <summary>
        /// Every good makes the same sound when it is stored.
        /// </summary>
        public SoundModel GetStoringSoundFor( Good good ) => GoodStored;
    }
}
