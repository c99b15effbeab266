/*
 * Tracks registered views in a list used as a stack and polls the Cancel action each frame through
 * RXService's update stream.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.View;
using UniRx;

namespace Rendania.Services
{
    public interface IBackableService : IService
    {
        void Register( IBackable backable );
        void Unregister( IBackable backable );
    }

    // The player's back (cancel) input goes to the view opened last of those still open
    public class BackableService : Service, IBackableService
    {
        readonly List<IBackable> backables = new List<IBackable>();

        protected override IService[] GetDependencies() => new IService[] { InputService };

        protected override UniTask OnLoading()
        {
            RXService.EveryUpdate().Subscribe( _ => UpdateInput() ).AddTo( destroyDisposables );
            return UniTask.CompletedTask;
        }

        void UpdateInput()
        {
            // Only one view handles each press; with none registered the input is ignored.
            if ( backables.Count > 0 && InputService.WasTriggered( InputConfig.Cancel ) )
                backables[ backables.Count - 1 ].Back();
        }

        public void Register( IBackable backable )
        {
            // Removing first means re-registering moves a view to the top instead of listing it
            // twice.
            backables.Remove( backable );
            backables.Add( backable );
        }

        /// <summary>
        /// Unregistering a view that is not listed does nothing.
        /// </summary>
        public void Unregister( IBackable backable ) => backables.Remove( backable );
    }
}
