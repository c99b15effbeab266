/*
 * Mutable progress of one objective, which OrderLogic subclasses write into amount or floatAmount
 * and then test. CopyTo and IsSame let a copy be kept and compared field by field.
 */
namespace Rendania.Model.Orders {
  public class ObjectiveState {
    public OrderLogicType type;

    public int amount;
    public float initTime;
    public float floatAmount;
    public bool completed;

    public bool canCount;
    public bool complying;
    public float complyTime;

    /// <summary>
    /// Copies every field except initTime, which the target keeps as it was.
    /// </summary>
    public void CopyTo(ObjectiveState target) {
      target.type = type;
      target.amount = amount;
      target.floatAmount = floatAmount;
      target.completed = completed;
      target.canCount = canCount;
      target.complying = complying;
      target.complyTime = complyTime;
    }

    /// <summary>
    /// Checks the same fields CopyTo copies, so two states that differ only in initTime count as
    /// the same; floats are compared exactly.
    /// </summary>
    public bool IsSame(ObjectiveState target) {
      return target.type == type &&
             target.amount == amount &&
             target.floatAmount == floatAmount &&
             target.completed == completed &&
             target.canCount == canCount &&
             target.complying == complying &&
             target.complyTime == complyTime;
    }
  }
}
