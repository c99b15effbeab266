/*
 * Progress shared by order states: start and completion times, stage flags, whether any objective
 * is timed, and the objectives' states.
 */
namespace Rendania.Model.Orders {
  public class BaseOrderState {
    public float startTime;
    public float completedTime;

    public bool started;
    public bool complied;
    public bool completed;

    public bool anyObjectiveTimed;

    public ObjectiveState[] objectives;
  }
}
