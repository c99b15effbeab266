/*
 * SimpleSeasonalEffectModel wraps one EffectModel as a seasonal effect and forwards positivity,
 * description, icon and display name to it. Apply calls the effect's Apply and Revert calls its
 * Remove, so each revert should follow a matching apply. SeasonalEffect is a plain pair of a name
 * and a SeasonEffectType. SeasonTranslationsHelper adds Localize extensions that turn each Season
 * and SeasonQuarter value into text through TextsGatekeeper.
 */
using System;
using Rendania.Model.Effects;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model
{
    [Serializable]
    public class SimpleSeasonalEffectModel : SO, ISeasonalEffectModel
    {
        public int difficultyCost;
        public LabelModel costLabel;
        public int hostilityLevel;
        public Season season;

        public bool isInCustomMode = true;
        public bool stacksWithHostility;
        public bool stacksWithYear;
        public bool removeAfterYear;
        public EffectModel effect;

        public SeasonEffectType Type => SeasonEffectType.SimplePerk;

        /// <summary>
        /// IsPositive, Description, Apply and Revert dereference effect directly and throw when it
        /// is null, while Icon and DisplayName use ?. and return null instead.
        /// </summary>
        public bool IsPositive => effect.IsPositive;
        public bool IsInCustomMode => isInCustomMode;

        public int HostilityLevel => hostilityLevel;
        public string Description => effect.Description;
        public Season Season => season;
        public Sprite Icon => effect?.GetIcon();
        public string DisplayName => effect?.DisplayName;

        public void Apply() => effect.Apply();

        public void Revert() => effect.Remove();
    }

    public class SeasonalEffect
    {
        public string name;
        public SeasonEffectType type;

        public SeasonalEffect()
        {
        }

        public SeasonalEffect(string name, SeasonEffectType type)
        {
            this.name = name;
            this.type = type;
        }
    }

    public static class SeasonTranslationsHelper
    {
        public static string Localize(this Season s)
        {
            switch (s)
            {
                case Season.Drizzle: return TextsGatekeeper.GetText(Texts.Drizzle);
                case Season.Clearance: return TextsGatekeeper.GetText(Texts.Clearance);
                case Season.Storm: return TextsGatekeeper.GetText(Texts.Storm);
                // Any season value without a case here throws, with the value's name as the
                // message; new enum members need a matching case.
                default: throw new NotImplementedException(s.ToString());
            }
        }

        public static string Localize(this SeasonQuarter q)
        {
            switch (q)
            {
                case SeasonQuarter.First: return TextsGatekeeper.GetText(Texts.Quarter1);
                case SeasonQuarter.Second: return TextsGatekeeper.GetText(Texts.Quarter2);
                case SeasonQuarter.Third: return TextsGatekeeper.GetText(Texts.Quarter3);
                case SeasonQuarter.Fourth: return TextsGatekeeper.GetText(Texts.Quarter4);
                // The same applies to quarters: only First through Fourth are mapped.
                default: throw new NotImplementedException(q.ToString());
            }
        }
    }
}
