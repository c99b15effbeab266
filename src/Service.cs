/*
 * Base for services loaded through IService: GetDependencies names what must load first, loading
 * awaits OnLoading and then sets Loaded, and OnDestroy disposes every subscription added to
 * destroyDisposables and cancels DestroyToken for pending async work.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UniRx;

namespace Rendania
{
    public abstract class Service : Serviceable, IService
    {
        protected readonly CompositeDisposable destroyDisposables = new CompositeDisposable();
        readonly CancellationTokenSource destroyTokenSource = new CancellationTokenSource();

        public bool Loaded { get; private set; }
        public CancellationToken DestroyToken => destroyTokenSource.Token;

        protected virtual IService[] GetDependencies() => Array.Empty<IService>();

        protected virtual UniTask OnLoading() => UniTask.CompletedTask;

        IService[] IService.GetDependencies() => GetDependencies();

        async UniTask IService.Load()
        {
            await OnLoading();
            // Set only after OnLoading's task completes; if it throws, Loaded stays false.
            Loaded = true;
        }

        public virtual void OnDestroy()
        {
            destroyDisposables.Dispose();
            destroyTokenSource.Cancel();
        }
    }
}
