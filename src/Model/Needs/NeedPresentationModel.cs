using UnityEngine;

namespace Rendania.Model.Needs
{
    // How a need shows: its icon, the texts that name its resolve effect and how much of what meets it a race has
    public abstract class NeedPresentationModel : SO
    {
        public Sprite icon;
        public LocaText description;
        public LocaText orderDescription;
        public LocaText missingThought;

        public string GetDescription( ResolveEffectModel effect ) => GetText( description.key, effect.GetScalledAmount() );

        public Sprite GetIcon() => icon;

        public abstract int GetAmountFor( RaceModel race );
    }
}
