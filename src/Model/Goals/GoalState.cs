using System;

namespace Rendania.Model.Goals {
/// <summary>
/// The progress of one goal, by the goal's model name
/// </summary>
[Serializable]
public class GoalState {
    public string model;
    public int amount;
    public float floatAmount;
    public bool completed;
}
}
