/*
 * Adds play time to the meta stats about once a second. The session counter is reset at setup, and
 * each tick adds the time passed since the previous tick to both totals.
 */
using Rendania.Model.State;
using UniRx;

namespace Rendania.Controller.Meta {

public class MetaTimeController : MB {

    long lastUpdateTime;

    MetaStats MetaStats => MB.MetaStateService.Stats;

    void Start() {
        CallWhenMetaControllerReady(SetUp);
    }

    
    void SetUp() {
        MetaStats.timeSpentInCurrentSession = 0;
        SaveUpdateTime();
        MB.RXService.Interval(1, false).Subscribe(SlowUpdate).AddTo(this);
    }


    void SaveUpdateTime() {
        lastUpdateTime = TimeService.Time;
    }

    void SlowUpdate() {
        
        long delta = TimeService.Time - lastUpdateTime;
        
        // The delta is scaled by 0.001, so a delta of 1500 adds 1.5.
        MetaStats.timeSpentInGame += delta * 0.001;
        MetaStats.timeSpentInCurrentSession += delta * 0.001f;

        SaveUpdateTime();
        
    }

}

}
