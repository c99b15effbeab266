using UnityEngine;

namespace Rendania.Characters
{
    /// <summary>
    /// The look of an actor: its animator flags and triggers
    /// </summary>
    public class ActorView : MB
    {
        [SerializeField] protected Animator animator;

        public Vector3 Position => transform.position;

        void Awake() => EnsureComponent( animator, out animator );

        public void Show( string animFlag, bool on ) => animator.SetBool( animFlag, on );

        protected void SetTrigger( string trigger ) => animator.SetTrigger( trigger );
    }
}
