/*
 * Saved progress of a clerk: the institution id, the delivery phase Restore resumes from, and the
 * profession name, which defaults to "Missing".
 */
using Newtonsoft.Json;

namespace Rendania.Characters.Villagers {

  [System.Serializable]
  public class ClerkState : ActorRoleState {

    public int institution;
    public Clerk.DeliveryPhase deliveryPhase;
    public string profession = "Missing";

    [JsonConstructor]
    ClerkState() : base() { }

    public ClerkState(int villagerId, string profession) : base(villagerId) {
      this.profession = profession;
    }

  }

}
