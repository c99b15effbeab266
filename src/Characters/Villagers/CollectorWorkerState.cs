/*
 * Saved progress of a collector worker: the collector id, the producing and storing phases Restore
 * resumes from, and the profession name, which defaults to "Missing".
 */
using Newtonsoft.Json;

namespace Rendania.Characters.Villagers {

  [System.Serializable]
  public class CollectorWorkerState : ActorRoleState {

    public int collector;
    public CollectorWorker.ProducingPhase producingPhase;
    public CollectorWorker.StoringPhase storingPhase;
    public string profession = "Missing";

    [JsonConstructor]
    CollectorWorkerState() : base() { }

    public CollectorWorkerState(int villagerId, string profession) : base(villagerId) {
      this.profession = profession;
    }

  }

}
