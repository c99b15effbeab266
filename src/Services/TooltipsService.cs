/*
 * TooltipsService keeps at most one tooltip object per concrete type. Register and Unregister key
 * entries by the object's runtime type, while Get<T> looks up typeof(T). A lookup therefore
 * succeeds only when T is exactly the registered runtime type; a base class or interface returns
 * default.
 */
using System;
using System.Collections.Generic;
using Rendania.Controller;
using Rendania.Model;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services
{
    public interface ITooltipsService : IService
    {
        void Register<T>( T tooltip );
        void Unregister<T>( T tooltip );
        T Get<T>();
    }

    public class TooltipsService : GameService, ITooltipsService
    {
        private Dictionary<Type, object> tooltips = new Dictionary<Type, object>();

        public void Register<T>( T tooltip )
        {
            if ( DebugModes.Assertions )
                Assert.IsFalse( Contains( tooltip ), $"Already contains {tooltip.GetType().Name}" );

            // Dictionary.Add throws on a duplicate type even when the debug assertion is off.
            tooltips.Add( tooltip.GetType(), tooltip );
        }

        public void Unregister<T>( T tooltip )
        {
            if ( DebugModes.Assertions )
            {
                Assert.IsTrue( Contains( tooltip ), $"Does not contain {tooltip.GetType().Name}" );
            }

            // Removing a type that is not registered does nothing when assertions are disabled.
            tooltips.Remove( tooltip.GetType() );
        }

        public T Get<T>()
        {
            // Returns null for reference types when nothing is registered under exactly T.
            if ( !tooltips.ContainsKey( typeof(T) ) )
                return default;

            return (T)tooltips[ typeof(T) ];
        }

        private bool Contains<T>( T tooltip )
        {
            return tooltips.ContainsKey( tooltip.GetType() );
        }
    }
}
