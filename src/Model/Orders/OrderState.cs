/*
 * Saved state of one order, adding model names, set, seed, difficulty, flags, failure timing and
 * candidate picks to BaseOrderState. Members marked JsonIgnore are not written by Newtonsoft, so
 * only the id field is saved.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.State;
using Newtonsoft.Json;

namespace Rendania.Model.Orders {
  public class OrderState : BaseOrderState, IPickState {
    public string model;
    public string tierModel;
    public int setIndex;
    public int seed;
    public OrderDifficulty difficulty;

    [JsonIgnore] public int Id => id;
    public int id;

    public bool picked;
    public bool seen;
    public bool tracked;

    public bool shouldBeFailable;
    public float timeLeft;
    public bool isFailed;

    public string analyticsType;
    public List<OrderPickState> picks;
    [JsonIgnore] public PickStateType Type => PickStateType.Order;
    /// <summary>
    /// Counts the picks not marked failed; for example, three picks with one failed give 2.
    /// </summary>
    [JsonIgnore] public int OptionsAmount => picks.Count(o => !o.failed);
  }
}
