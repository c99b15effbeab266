using System.Linq;
using Rendania.Model.Meta;
using UnityEngine;

namespace Rendania.Model.Narration
{
    // A choice of a branch: the player can take it while the meta currencies can pay its price; taking it
    // pays and grants its meta rewards
    [CreateAssetMenu( menuName = "Rendania/Narration/Choice" )]
    public class ChoiceModel : SO
    {
        public LocaText text;
        public MetaCurrencyRef[] price;
        public MetaRewardModel[] rewards;

        public string GetText() => text.Text;

        public bool CanExecute() => price.All( p => MetaEconomyService.Have( p.ToCurrency() ) );

        public void Execute()
        {
            foreach ( var p in price )
                MetaEconomyService.Remove( p.ToCurrency() );
            foreach ( var reward in rewards )
                reward.MarkForConsumption();
            MetaPerksService.GrantRewards();
        }
    }
}
