/*
 * Controls game speed through a reactive Scale whose changes are copied to Unity's Time.timeScale,
 * with SetScale also writing a blackboard value. Loading restores the saved speed, subscribes that
 * copy, and defers per-frame key polling to a service init callback. Change gates every speed
 * change from keys, pause and unpause: it honours a Lockable, owner-keyed time locks that pause
 * the game, and an effect that blocks pausing. Pausing remembers the speed to restore, and
 * SaveGameSpeed writes the current speed back to state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
public class TimeScaleService : GameService, ITimeScaleService
{
    /// <summary>
    /// Index 0 is pause; SpeedUp and SlowDown step by index, and the four speed keys pick indices 1
    /// to 4.
    /// </summary>
    public static readonly float[] Speeds = { 0f, 1f, 1.5f, 2f, 3f };

    protected override IService[] GetDependencies() => new IService[] { Serviceable.StateService };

    protected override Cysharp.Threading.Tasks.UniTask OnLoading()
    {
        RestoreTime();
        PrepareForChanges();
        Serviceable.Services.AddInitCallback(InitUpdate);
        return base.OnLoading();
    }

    private void InitUpdate()
    {
        Serviceable.RXService
            .EveryUpdate()
            .Subscribe(SelfUpdate)
            .AddTo(destroyDisposables);
    }

    private void PrepareForChanges() =>
        Scale
            .Subscribe(ReactToScaleChange)
            .AddTo(destroyDisposables);

    private void ReactToScaleChange(float scale) => Time.timeScale = scale;

    public Subject<bool> OnTimeChanged { get; } = new();
    public ReactiveProperty<float> Scale { get; } = new();

    private void RestoreTime()
    {
        // When pausing is blocked, a saved speed of 0 becomes 1; SetScale skips Change's checks.
        var speed = IsPauseBlocked()
            ? Mathf.Max(1f, Serviceable.StateService.Engine.timeScale)
            : Serviceable.StateService.Engine.timeScale;
        SetScale(speed);
    }

    public void Change(float scale, bool userBased, bool force = false)
    {
        // While timeLock is locked, changes are refused unless the game is paused.
        if (timeLock.IsLocked() && !IsPaused())
            return;

        if (IsLocked())
        {
            if (userBased)
                ReactToLockedImput();
            return;
        }

        // force lets Lock pause even while pausing is blocked.
        if (IsPauseBlocked() && scale == 0f && !force)
        {
            if (userBased)
                Serviceable.SoundsManager.PlayFailedSound();

            return;
        }

        // Stores the speed to return to, or 1 when already paused: pausing at 2 stores 2, and
        // Unpause then calls Change(2).
        if (scale == 0f)
            lastPauseScale = Scale.Value != 0f
                ? Scale.Value
                : 1f;

        SetScale(scale);
        OnTimeChanged.OnNext(userBased);
    }

    private void SetScale(float scale)
    {
        Log.Info($"[Speed] Change speed to {scale}");
        Scale.Value = scale;
        Serviceable.BlackboardService.GlobalTimeScale.Value = scale;
    }

    private void ReactToLockedImput()
    {
        // Uses the first lock the dictionary enumerates to decide on the sound and the callback.
        var lastLocker = locks.Values.First();
        if (!lastLocker.disableLockSound)
            Serviceable.SoundsManager.PlayFailedSound();
        lastLocker.playerInputCallback?.Invoke();
    }

    private float           lastPauseScale = 1f;
    private Lockable        timeLock       = new();
    private Dictionary<object, TimeLock> locks = new();

    private void SelfUpdate()
    {
        if (Serviceable.InputService.WasTriggered(Serviceable.InputConfig.TimeSlower))
            SlowDown();

        if (Serviceable.InputService.WasTriggered(Serviceable.InputConfig.TimeFaster))
            SpeedUp();

        if (Serviceable.InputService.WasTriggered(Serviceable.InputConfig.Pause))
            SwitchPause();

        if (Serviceable.InputService.WasTriggered(Serviceable.InputConfig.GameSpeed1))
            Change(Speeds[1], true);

        if (Serviceable.InputService.WasTriggered(Serviceable.InputConfig.GameSpeed2))
            Change(Speeds[2], true);

        if (Serviceable.InputService.WasTriggered(Serviceable.InputConfig.GameSpeed3))
            Change(Speeds[3], true);

        if (Serviceable.InputService.WasTriggered(Serviceable.InputConfig.GameSpeed4))
            Change(Speeds[4], true);
    }

    private void SpeedUp()
    {
        if (Scale.Value >= Speeds.Last())
        {
            Serviceable.SoundsManager.PlayFailedSound();
            return;
        }

        // Example: at 1.5, IndexOf gives 2, so the new speed is Speeds[3], which is 2.
        Change(Speeds[Array.IndexOf(Speeds, Scale.Value) + 1], true);
    }

    private void SlowDown()
    {
        if (Scale.Value <= Speeds.First())
        {
            Serviceable.SoundsManager.PlayFailedSound();
            return;
        }

        Change(Speeds[Array.IndexOf(Speeds, Scale.Value) - 1], true);
    }

    private void SwitchPause()
    {
        if (IsPaused())
            Unpause(true);
        else
            Pause(true);
    }

    public void Unpause(bool userBased = false)
    {
        if (!IsPaused())
            return;

        Change(lastPauseScale, userBased);
    }

    public void Pause(bool userBased = false)
    {
        Change(0f, userBased);
    }

    public bool IsPaused() => Scale.Value == 0f;

    public void Lock(object owner, Action playerInputCallback, bool disableLockSound = false)
    {
        // A second Lock by the same owner is ignored.
        if (locks.ContainsKey(owner))
            return;

        if (DebugModes.DeepLogs)
            Log.Info($"[TIME] Lock: {owner}");

        // Must run before the lock is added, because Change refuses any change once IsLocked is
        // true.
        if (!IsLocked() && !IsPaused())
            Change(0, false, true);

        locks.Add(owner, new TimeLock(playerInputCallback, disableLockSound));
    }

    public void Release(object owner, bool autoUnpause = true)
    {
        if (!locks.ContainsKey(owner))
            return;

        if (DebugModes.DeepLogs)
            Log.Info($"[TIME] Release: {owner}");

        locks.Remove(owner);
        // Only the last released lock can unpause, and only when autoUnpause is set or pausing is
        // blocked; Unpause returns to the speed stored when Lock paused.
        if (!IsLocked())
        {
            if (autoUnpause || IsPauseBlocked())
                Unpause();
        }
    }

    public void SwitchLock(object owner, bool isLocked)
    {
        if (isLocked)
            Lock(owner, null);
        else
            Release(owner);
    }

    public bool IsLocked() => locks.Count > 0;

    private bool IsPauseBlocked()
    {
        // Until the effects service has loaded, pausing is not treated as blocked.
        if (!Serviceable.EffectsService.Loaded)
            return false;

        return Serviceable.EffectsService.IsPauseBlocked();
    }

    public override void OnDestroy()
    {
        // Resets Unity's global time scale so later scenes do not inherit a paused or faster
        // clock; the blackboard is reset only while a controller exists.
        Time.timeScale = 1f;
        if (Serviceable.Controller != null)
            Serviceable.BlackboardService.GlobalTimeScale.Value = 1f;
        base.OnDestroy();
    }

    public void SaveGameSpeed() => Serviceable.StateService.Engine.timeScale = Scale.Value;

    private class TimeLock
    {
        public Action playerInputCallback;
        public bool disableLockSound;

        public TimeLock(Action playerInputCallback, bool disableLockSound)
        {
            this.playerInputCallback = playerInputCallback;
            this.disableLockSound = disableLockSound;
        }
    }
}
}
