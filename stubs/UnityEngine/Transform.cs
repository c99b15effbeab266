// Stand-in for the engine's Transform: position, rotation and scale in a parent hierarchy, computed for real.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentValue;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal IReadOnlyList<Transform> Children => children;

        public Transform parent
        {
            get => parentValue;
            set => SetParent( value, true );
        }

        public void SetParent( Transform newParent ) => SetParent( newParent, true );

        public void SetParent( Transform newParent, bool worldPositionStays )
        {
            if ( newParent == parentValue ) return;

            var pos = position;
            var rot = rotation;
            var wasActive = gameObject != null && gameObject.activeInHierarchy;
            parentValue?.children.Remove( this );
            parentValue = newParent;
            parentValue?.children.Add( this );
            if ( worldPositionStays )
            {
                position = pos;
                rotation = rot;
            }

            var isActive = gameObject != null && gameObject.activeInHierarchy;
            if ( wasActive != isActive )
                gameObject.PropagateActive( isActive );
        }

        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.TransformPoint( localPosition );
            set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint( value );
        }

        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Quaternion.Inverse( parentValue.rotation ) * value;
        }

        public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale( parentValue.lossyScale, localScale );

        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>
        /// Scales by lossyScale and then rotates, so it differs from Unity's full matrix when a
        /// rotated level sits under a non-uniformly scaled one: with a parent of scale (2,1,1) and
        /// a child at its origin turned 90° about z, the child's local (1,0,0) gives (0,2,0) here
        /// but (0,1,0) in Unity.
        /// </summary>
        public Vector3 TransformPoint( Vector3 point ) => position + rotation * Vector3.Scale( lossyScale, point );

        public Vector3 InverseTransformPoint( Vector3 point )
        {
            var local = Quaternion.Inverse( rotation ) * ( point - position );
            var s = lossyScale;
            return new Vector3( s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z );
        }

        public Vector3 TransformDirection( Vector3 direction ) => rotation * direction;

        public Transform Find( string path )
        {
            var current = this;
            foreach ( var part in path.Split( '/' ) )
            {
                Transform next = null;
                foreach ( var child in current.children )
                    if ( child.name == part ) { next = child; break; }
                if ( next == null ) return null;
                current = next;
            }
            return current;
        }

        public int GetSiblingIndex() => parentValue == null ? 0 : parentValue.children.IndexOf( this );

        public void SetSiblingIndex( int index )
        {
            if ( parentValue == null ) return;
            parentValue.children.Remove( this );
            parentValue.children.Insert( Mathf.Clamp( index, 0, parentValue.children.Count ), this );
        }

        public void SetAsLastSibling() => SetSiblingIndex( int.MaxValue );

        public void SetAsFirstSibling() => SetSiblingIndex( 0 );

        internal void CopyTo( Transform other )
        {
            other.localPosition = localPosition;
            other.localRotation = localRotation;
            other.localScale = localScale;
            if ( this is RectTransform a && other is RectTransform b )
                a.CopyRect( b );
        }
    }
}
