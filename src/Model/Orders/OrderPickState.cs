/*
 * One candidate order offered for picking: its model name, chosen set, first-seen time and failure
 * flag.
 */
namespace Rendania.Model.Orders {
  public class OrderPickState {
    public string model;
    public int setIndex;
    public float firstSeenTime;
    public bool failed;
  }
}
