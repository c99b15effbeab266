/*
 * Per-hook runtime counters: separate integer and float progress pairs, a fired count and the last
 * fire time.
 */
namespace Rendania.Model.Effects {
  public class HookState {
    public bool initialized;
    public HookLogicType type;
    public int totalAmount;
    public int currentAmount;
    public float totalFloatAmount;
    public float currentFloatAmount;
    public int firedAmount;
    public float lastFireTime;
  }
}
