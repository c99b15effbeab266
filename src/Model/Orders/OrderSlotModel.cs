/*
 * Serialized settings for one order slot: which difficulties it takes, its activeFrom time and its
 * tier asset.
 */
using System;

namespace Rendania.Model.Orders {
  [Serializable]
  public class OrderSlotModel {
    public OrderDifficulty difficulties;
    public float activeFrom;
    public OrderTierModel tier;
  }
}
