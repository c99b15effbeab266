/*
 * Holds the player's meta state across games. On loading it reads the state from a JSON file in
 * the default profile folder, or starts a new one, and SaveState writes it back. The section
 * properties read straight through to the loaded object, so none of them may be used before
 * loading. EmbarkGoods is derived from the unlocked embark rewards and the perks' bonus, and is
 * rebuilt at load and whenever RebuildEmbarkBonuses is called.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Meta;
using Rendania.Model.State;

namespace Rendania.Services
{
    public interface IMetaStateService : IService
    {
        MetaContentState Content { get; }
        CreditsState Credits { get; }
        MetaEconomyState Economy { get; }
        MetaConditionsState GameConditions { get; }
        MetaGameplayState Gameplay { get; }
        IronmanState Ironman { get; }
        NarrationState Narration { get; }
        MetaPerksState Perks { get; }
        MetaRewardsState Rewards { get; }
        MetaStats Stats { get; }
        List<Good> EmbarkGoods { get; }

        void SaveState();
        void RebuildEmbarkBonuses();
    }

    // Keeps the meta state, read from and saved to the persistent data folder
    public class MetaStateService : MetaService, IMetaStateService
    {
        const string FileName = "Meta.save";

        MetaState state;

        public MetaContentState Content => state.content;
        public CreditsState Credits => state.credits;
        public MetaEconomyState Economy => state.economy;
        public MetaConditionsState GameConditions => state.gameConditions;
        public MetaGameplayState Gameplay => state.gameplay;
        public IronmanState Ironman => state.ironman;
        public NarrationState Narration => state.narration;
        public MetaPerksState Perks => state.perks;
        public MetaRewardsState Rewards => state.rewards;
        public MetaStats Stats => state.stats;

        /// <summary>
        /// The goods that the unlocked embark rewards offer, with the perks' bonus to their amounts.
        /// </summary>
        public List<Good> EmbarkGoods { get; } = new List<Good>();

        static string FilePath => Path.Combine( ProfilesService.GetDefaultFolderPath(), FileName );

        protected override UniTask OnLoading()
        {
            if ( File.Exists( FilePath ) )
            {
                // The whole file replaces the state; a missing file gives a fresh state, as on a
                // first run.
                state = JSON.FromJson<MetaState>( File.ReadAllText( FilePath ) );
                Log.Info( "[Meta] Meta state loaded" );
            }
            else
            {
                state = new MetaState();
                Log.Info( "[Meta] New meta state" );
            }

            // Rebuilt after loading so the embark goods match the state just read.
            RebuildEmbarkBonuses();
            return UniTask.CompletedTask;
        }

        public void SaveState()
        {
            // The folder is created first, so saving works even when it does not exist yet.
            Directory.CreateDirectory( ProfilesService.GetDefaultFolderPath() );
            File.WriteAllText( FilePath, JSON.ToJson( state ) );
        }

        public void RebuildEmbarkBonuses()
        {
            // Cleared before filling so a second call does not duplicate goods; e.g. a reward of
            // 10 goods with a 0.2 bonus yields 12.
            EmbarkGoods.Clear();
            EmbarkGoods.AddRange( Content.embarkGoodsMetaRewards
                .Select( r => Settings.GetMetaReward( r ) )
                .OfType<EmbarkGoodMetaRewardModel>()
                .Select( r => r.good.ToGood() * ( 1f + Perks.bonusEmbarkGoodsAmount ) ) );
        }
    }
}
