/*
 * Builds each cart as a new game object with a path-following agent, a view and a hidden cargo
 * holder. A new cart is then either set up for a building or, on loading, restored from its saved
 * state. GetCartAt searches only the carts that have been passed to Register.
 */
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using Rendania.Buildings;
using Rendania.Characters.Carts;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Services
{
    public interface ICartsService : IService
    {
        Cart CreateCart( CartModel model, ProductionBuilding building );
        Cart GetCartAt( Vector3 position );
        void Register( Cart cart );
        void Unregister( Cart cart );
    }

    // The carts of the settlement: each is made at the building it serves, and back from the save
    public class CartsService : GameService, ICartsService
    {
        readonly Dictionary<int, Cart> carts = new Dictionary<int, Cart>();

        protected override IService[] GetDependencies() => new IService[] { StateService, MapGenerationService };

        protected override Cysharp.Threading.Tasks.UniTask OnLoading()
        {
            // A copy of the saved list is walked, so the loop is not broken if that list changes
            // while carts are restored.
            foreach ( var state in StateService.Actors.carts.ToArray() )
                Make( Settings.GetCart( state.model ), state.position ).Restore( state );
            return base.OnLoading();
        }

        public Cart CreateCart( CartModel model, ProductionBuilding building )
        {
            var cart = Make( model, building.Entrance );
            cart.state = new CartState { model = model.Name };
            cart.SetUp( building );
            return cart;
        }

        Cart Make( CartModel model, Vector3 position )
        {
            var cart = new GameObject( model.Name ).AddComponent<Cart>();
            cart.transform.SetParent( GameMB.GameController.transform );
            cart.transform.position = position;
            cart.navAgent = cart.gameObject.AddComponent<AILerp>();
            cart.view = new GameObject( "View" ).AddComponent<CartView>();
            // Passing false keeps the child's local position at zero, so the view and the cargo
            // sit on the cart.
            cart.view.transform.SetParent( cart.transform, false );
            cart.cargoContainer = new GameObject( "Cargo" );
            cart.cargoContainer.transform.SetParent( cart.transform, false );
            cart.cargoContainer.SetActive( false );
            return cart;
        }

        /// <summary>
        /// The living cart nearest the point on the ground, within half a field of it.
        /// </summary>
        public Cart GetCartAt( Vector3 position ) =>
            carts.Values.Where( c => c.state.isAlive && Vector3.Distance( c.Position, position ) <= 0.5f ).OrderBy( c => Vector3.Distance( c.Position, position ) ).FirstOrDefault();

        /// <summary>
        /// Assigning through the indexer lets a cart registered again replace its entry instead of
        /// throwing.
        /// </summary>
        public void Register( Cart cart ) => carts[cart.Id] = cart;

        public void Unregister( Cart cart ) => carts.Remove( cart.Id );
    }
}
