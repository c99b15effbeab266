using System;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace Rendania
{
    // Frame-based waits used across the game
    public static class Tasks
    {
        public static UniTask Yield( this CancellationToken token ) => UniTask.Yield( PlayerLoopTiming.Update, token );

        public static UniTask DelayFrame( int frames, CancellationToken token ) => UniTask.DelayFrame( frames, PlayerLoopTiming.Update, token );

        /// <summary>
        /// Scaled delays follow the game speed, so they stop while the game is paused.
        /// </summary>
        public static UniTask DelaySec( float seconds, CancellationToken token, bool scaled ) =>
            UniTask.Delay( TimeSpan.FromSeconds( seconds ), !scaled, PlayerLoopTiming.Update, token );

        public static UniTask WaitUntil( Func<bool> predicate, CancellationToken token ) =>
            UniTask.WaitUntil( predicate, PlayerLoopTiming.Update, token );
    }
}
