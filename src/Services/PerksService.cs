/*
 * Keeps a stack count for each perk name in the effects state read through StateService, so a perk
 * added twice needs two removals before it is gone. HasPerk and GetStacks read the same
 * dictionary, and an unknown name gives false and 0.
 */
using Rendania.Model;
using Rendania.Model.State;
using System.Collections.Generic;

namespace Rendania.Services
{
    public interface IPerksService : IService
    {
        void AddPerk( string name, bool hideOnHUD );
        void RemovePerk( string name );
        bool HasPerk( EffectModel effect );
        bool HasPerk( string name );
        int GetStacks( string name );
    }

    // The effects held as perks, once for each time they were applied
    public class PerksService : GameService, IPerksService
    {
        Dictionary<string, PerkState> Perks => StateService.Effects.perks;

        protected override IService[] GetDependencies() => new IService[] { StateService };

        public void AddPerk( string name, bool hideOnHUD )
        {
            // The hidden flag is set only when the entry is first created, and later adds keep it.
            if ( !Perks.ContainsKey( name ) )
                Perks[name] = new PerkState { name = name, hidden = hideOnHUD };

            // Every call adds one stack, the first one included.
            Perks[name].stacks++;
        }

        /// <summary>
        /// The perk goes with its last stack.
        /// </summary>
        public void RemovePerk( string name )
        {
            if ( !Perks.TryGetValue( name, out var perk ) )
                return;

            // The count drops before the test, so a perk at 1 stack is removed and one at 3 stays
            // with 2.
            if ( --perk.stacks <= 0 )
                Perks.Remove( name );
        }

        public bool HasPerk( EffectModel effect ) => HasPerk( effect.Name );

        public bool HasPerk( string name ) => Perks.ContainsKey( name );

        /// <summary>
        /// When the lookup gives no perk, the count is 0.
        /// </summary>
        public int GetStacks( string name ) => Perks.GetSafe( name )?.stacks ?? 0;
    }
}
