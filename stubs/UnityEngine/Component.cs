// Stand-in for the engine's Component and Behaviour: a part of a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;

        internal void Attach( GameObject go ) => owner = go;

        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;

        public override string name
        {
            get => owner?.name;
            set { if ( owner != null ) owner.name = value; }
        }

        public string tag
        {
            get => owner.tag;
            set => owner.tag = value;
        }

        public bool CompareTag( string other ) => owner.CompareTag( other );

        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent( Type type ) => owner.GetComponent( type );
        public bool TryGetComponent<T>( out T component ) => owner.TryGetComponent( out component );
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>( bool includeInactive = false ) => owner.GetComponentInChildren<T>( includeInactive );
        public T[] GetComponentsInChildren<T>( bool includeInactive = false ) => owner.GetComponentsInChildren<T>( includeInactive );
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if ( enabledValue == value ) return;
                enabledValue = value;
                OnEnabledChanged( value );
            }
        }

        public bool isActiveAndEnabled => enabledValue && gameObject != null && gameObject.activeInHierarchy;

        internal virtual void OnEnabledChanged( bool value ) { }
    }
}
