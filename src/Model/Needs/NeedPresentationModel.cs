using UnityEngine;

namespace Rendania.Model.Needs
{
    // How a need shows: its icon and the texts that name its resolve effect
    [CreateAssetMenu( menuName = "Rendania/Need Presentation" )]
    public class NeedPresentationModel : SO
    {
        public Sprite icon;
        public LocaText description;
        public LocaText orderDescription;
        public LocaText missingThought;

        public string GetDescription( ResolveEffectModel effect ) => GetText( description.key, effect.GetScalledAmount() );

        public Sprite GetIcon() => icon;
    }
}
