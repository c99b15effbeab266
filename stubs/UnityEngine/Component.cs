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

        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent( Type type ) => owner.GetComponent( type );
        public T GetComponentInChildren<T>( bool includeInactive = false ) => owner.GetComponentInChildren<T>( includeInactive );
        public T[] GetComponentsInChildren<T>( bool includeInactive = false ) => owner.GetComponentsInChildren<T>( includeInactive );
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
