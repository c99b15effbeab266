/*
 * A plain mutable holder whose fields keep their defaults, except active, which starts true.
 */
#nullable enable
namespace Rendania.Buildings
{
  public class RecipeState
  {
    public string? model;
    public int prio;
    public float lastPicked;
    public bool active = true;

    /// <summary>
    /// Leaves model null, unlike the other constructor.
    /// </summary>
    public RecipeState()
    {
    }

    public RecipeState(string model) => this.model = model;
  }
}
