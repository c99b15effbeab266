/*
 * Base for cart roles: binds an ActorRole to its Cart, counts a role as ready exactly when IsIdle
 * holds, toggles the cargo container for carried goods, and keeps capacity at least 1.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Characters.Carts
{
  public abstract class CartRole : ActorRole
  {
    protected Cart cart;

    public abstract string GetStateDescription();
    protected       CartView View => cart.view;

    protected CartRole() { }

    public CartRole( Cart cart )
      : base( cart ) { this.cart = cart; }

    public bool IsReadyForTask() { return IsIdle(); }

    protected override void DisposeCarriedItem() { cart.HideCarriedGood(); }

    protected override void ShowCarring( Good good ) { cart.ShowCarriedGood(); }

    protected override int GetMaxCapacity() { return Mathf.Max( 1, EffectsService.GetCartCapacity( cart ) ); }

    public override string ToString() { return $"[{Id}] {GetType().Name}"; }
  }
}
