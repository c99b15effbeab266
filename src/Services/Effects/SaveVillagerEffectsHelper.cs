using System.Linq;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.State;

namespace Rendania.Services.Effects
{
    // Runs the effects that the loss of a villager sets off, unless an effect blocks them
    public class SaveVillagerEffectsHelper : Serviceable
    {
        EffectsState Effects => StateService.Effects;

        public bool CanSaveVillager() => Effects.villagerDeathEffectBlockOwners.Count == 0 && Effects.additionalDeathEffects.Count > 0;

        public void SaveVillager( Villager villager, VillagerLossType lossType, string reasonKey )
        {
            foreach ( var effect in Effects.additionalDeathEffects.ToList() )
                Settings.GetEffect( effect ).Apply( EffectContextType.None, villager.Race, villager.Id );
        }
    }
}
