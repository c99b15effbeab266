using System.IO;
using Cysharp.Threading.Tasks;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services
{
    public interface IMetaStateService : IService
    {
        CreditsState Credits { get; }
        IronmanState Ironman { get; }
        NarrationState Narration { get; }

        void SaveState();
    }

    // Keeps the meta state, read from and saved to the persistent data folder
    public class MetaStateService : MetaService, IMetaStateService
    {
        const string FileName = "MetaState.json";

        MetaState state;

        public CreditsState Credits => state.credits;
        public IronmanState Ironman => state.ironman;
        public NarrationState Narration => state.narration;

        static string FilePath => Path.Combine( Application.persistentDataPath, FileName );

        protected override UniTask OnLoading()
        {
            if ( File.Exists( FilePath ) )
            {
                state = JSON.FromJson<MetaState>( File.ReadAllText( FilePath ) );
                Log.Info( "[Meta] Meta state loaded" );
            }
            else
            {
                state = new MetaState();
                Log.Info( "[Meta] New meta state" );
            }

            return UniTask.CompletedTask;
        }

        public void SaveState() => File.WriteAllText( FilePath, JSON.ToJson( state ) );
    }
}
