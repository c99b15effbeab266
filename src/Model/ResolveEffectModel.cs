/*
 * Describes a resolve modifier: its icon, texts and label, a base resolve amount, stacking flags,
 * and a type that decides whether it is local. IsLocal is false only for the Global and Race
 * types. GetScalledAmount returns the stored resolve until a game is active and EffectsService has
 * loaded, then asks EffectsService for the value.
 */
using Rendania.Model.Effects;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Resolve Effect")]
    public class ResolveEffectModel : SO, IPreviewableModel
    {
        public Sprite icon;
        public LocaText displayName;
        public LocaText description;
        public LabelModel label;

        public int resolve;
        public bool stacks;
        public bool removedByStack;
        public bool displayAsInfinite;

        public ResolveEffectType type;

        Sprite IPreviewableModel.Icon => icon;

        //--------------

        public bool IsLocal() => type != ResolveEffectType.Global && type != ResolveEffectType.Race;

        private string NewName
        {
            get => Name;
            set => Rename(value);
        }

        public override string ToString() => Name;

        public int GetScalledAmount()
        {
            // Outside an active game, or before the effects service loads, the serialized value is
            // used unchanged.
            if (!IsGameActive || !EffectsService.Loaded)
                return resolve;

            return EffectsService.GetResolveFor(this);
        }
    }
}
