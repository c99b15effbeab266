using Rendania.Characters.Villagers;

namespace Rendania.Services
{
    public interface INeedsService : IService
    {
        void GrantPerksForFood( Villager villager );
    }

    // What the villagers get when their needs are met
    public class NeedsService : GameService, INeedsService
    {
        /// <summary>
        /// A villager who ate holds each food perk of the effects, once.
        /// </summary>
        public void GrantPerksForFood( Villager villager )
        {
            foreach ( var perk in StateService.Effects.villagersFoodPerks )
                if ( !villager.state.perks.otherPerks.Contains( perk ) )
                    villager.ApplyOtherPerk( Settings.GetVillagerPerk( perk ) );
        }
    }
}
