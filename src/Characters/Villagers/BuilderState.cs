/*
 * Saved progress of a builder: the target building id and the two phases that Restore resumes
 * from.
 */
using Newtonsoft.Json;

namespace Rendania.Characters.Villagers {

  [System.Serializable]
  public class BuilderState : ActorRoleState {

    public int building;
    public Builder.DeliveryPhase deliveryPhase;
    public Builder.ConstructionPhase constructionPhase;

    [JsonConstructor]
    BuilderState() : base() { }

    public BuilderState(int villagerId) : base(villagerId) {
    }

  }

}
