// Stand-in for DOTween's tweens (DG.Tweening): a tween reaches its end value at once, when it is made, so
// its completion callback runs as soon as it is given and its completion task is already done; Restart
// sets the end value again. Ease, delay and loops change nothing.
using System;
using System.Threading.Tasks;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InOutSine,
        OutQuad,
        InBack,
        OutBack
    }

    public enum LoopType
    {
        Yoyo
    }

    public abstract class Tween
    {
        readonly Action finish;

        internal Tween( Action finish )
        {
            this.finish = finish;
            finish();
        }

        public void Restart() => finish();

        public void Pause() { }

        public Task AsyncWaitForCompletion() => Task.CompletedTask;
    }

    public sealed class Tweener : Tween
    {
        internal Tweener( Action finish ) : base( finish ) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>( this T t, Ease ease ) where T : Tween => t;

        public static T SetDelay<T>( this T t, float delay ) where T : Tween => t;

        public static T SetLoops<T>( this T t, int loops, LoopType loopType ) where T : Tween => t;

        public static T OnComplete<T>( this T t, TweenCallback action ) where T : Tween
        {
            action();
            return t;
        }
    }
}
