using System.Linq;
using UnityEngine;

namespace Rendania.Model.Needs
{
    // The need of a race for its own houses: what it has is the places left in the houses built for it
    [CreateAssetMenu( menuName = "Rendania/Housing Need Presentation" )]
    public class HousingNeedPresentationModel : NeedPresentationModel
    {
        public override int GetAmountFor( RaceModel race ) =>
            BuildingsService.Houses.Values.Where( h => h.model.housingRaces.Contains( race ) ).Sum( h => h.GetPlacesLeft() );
    }
}
