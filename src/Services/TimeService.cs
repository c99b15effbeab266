/*
 * TimeService converts between DateTime values and milliseconds since the Unix epoch (1970-01-01
 * UTC). It also tracks a per-frame time budget: at the end of every frame it stores
 * Environment.TickCount, and HasExceededFrameTime turns true once 30 ms or more have passed since
 * that stamp. Work split over frames can check that flag and stop early.
 */
using System;
using Cysharp.Threading.Tasks;
using UniRx;

namespace Rendania.Services
{
    public interface ITimeService : IService
    {
        DateTime UtcNow { get; }
        DateTime Epoch { get; }
        long Time { get; }
        bool HasExceededFrameTime { get; }

        long DateTimeToMs( DateTime d );
        DateTime MsToDateTime( long ms );
        DateTime MsToLocalDateTime( long ms );
    }

    // Controls time-related things
    public class TimeService : Service, ITimeService
    {
        public static readonly DateTime epoch = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );

        public DateTime UtcNow => DateTime.UtcNow;
        public DateTime Epoch => epoch;
        /// <summary>
        /// Milliseconds since the Unix epoch for the current UTC time, rounded by Convert.ToInt64.
        /// </summary>
        public long Time => Convert.ToInt64( (DateTime.UtcNow - epoch).TotalMilliseconds );

        const int TicksPerFrame = 30; // max allowed 30ms per frame
        int frameStartTicks = 0;
        /// <summary>
        /// The int subtraction wraps the same way TickCount does, so the elapsed value stays
        /// correct across a TickCount rollover. Before OnLoading the stamp is 0.
        /// </summary>
        public bool HasExceededFrameTime => Environment.TickCount - frameStartTicks >= TicksPerFrame;

        public long DateTimeToMs( DateTime d ) => Convert.ToInt64( (d - epoch).TotalMilliseconds );
        public DateTime MsToDateTime( long ms ) => epoch.AddMilliseconds( ms );
        /// <summary>
        /// Reads the milliseconds as UTC and then converts to the machine's local time zone.
        /// </summary>
        public DateTime MsToLocalDateTime( long ms ) => epoch.AddMilliseconds( ms ).ToLocalTime();

        protected override UniTask OnLoading()
        {
            // we don't want framerate affect frame duration, but actual frame duration so we dont lag the main thread
            Observable.EveryEndOfFrame().Subscribe( ( _ ) => UpdateTicks() );
            return UniTask.CompletedTask;
        }

        /// <summary>
        /// Called at the end of each frame, so the budget measures time spent inside the next frame
        /// rather than the frame rate.
        /// </summary>
        private void UpdateTicks() => frameStartTicks = Environment.TickCount;
    }
}
