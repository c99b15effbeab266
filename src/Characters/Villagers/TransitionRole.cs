/*
 * Placeholder role held while a villager changes profession. It stores the target profession in
 * its state, never reports itself idle, and has no action to cancel or resource to release.
 */
using System;

namespace Rendania.Characters.Villagers
{
    public class TransitionRole : Role
    {
        private TransitionRoleState state;

        protected override ActorRoleState State => state;

        public TransitionRole(string newProfession, Villager villager)
            : base(villager)
        {
            state = new TransitionRoleState(villager.Id, newProfession);
        }

        public override void Dispose()
        {
        }

        public override void OnActionCancelled()
        {
        }

        public override string GetState() => JSON.ToJson(state);

        protected override bool IsIdle() => false;
        
        /// <summary>
        /// IsIdle always returns false, so the role never reports itself ready for a task; calling
        /// this anyway throws.
        /// </summary>
        public override void LookForNewTask() => throw new Exception("Transition role is never idle!");
    }


    /// <summary>
    /// Serialized state holding only the target profession, which defaults to "Missing" when absent
    /// from the JSON.
    /// </summary>
    [Serializable]
    public class TransitionRoleState : ActorRoleState
    {
        public string profession = "Missing";

        [Newtonsoft.Json.JsonConstructor] TransitionRoleState() : base() { }
        public TransitionRoleState(int villagerId, string profession) : base(villagerId)
        {
            this.profession = profession;
        }
    }
}
