/*
 * An order tier asset holding whether its orders can be picked (true by default) and the
 * background used for picking; its preview icon is explicitly null.
 */
using UnityEngine;

namespace Rendania.Model.Orders {
  [CreateAssetMenu(menuName = "Order Tier")]
  public class OrderTierModel : SO, IPreviewableModel {
    public bool pickable = true;
    public Sprite toPickBG;
    
    Sprite IPreviewableModel.Icon => null;
  }
}
