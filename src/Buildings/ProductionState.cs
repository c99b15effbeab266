using System;
using Rendania.Model;

namespace Rendania.Buildings
{
  /// <summary>
  /// One making of a recipe by one worker: started when the worker is inside, finished once its time
  /// has passed in the game
  /// </summary>
  [Serializable]
  public class ProductionState
  {
    public int worker;
    public string recipe;
    public Good[] ingredients = new Good[0];
    public float startTime = -1f;
    public float duration;

    public bool IsProductionFinished() => startTime >= 0f && Serviceable.GameTime >= startTime + duration;

    public override string ToString() => $"{recipe} by {worker}";
  }
}
