/*
 * One language's settings, serialized as an entry of LocaConfig's languages array: code, name and
 * culture, active and experimental flags, and formatting flags. isActive and hasPeriods default to
 * true, so a new entry starts active and with periods.
 */
using System;

namespace Rendania.Model.Configs
{
    [Serializable]
    public class LanguageConfig
    {
        public string code;
        public string displayName;
        public string culture;
        public bool isActive = true;
        public bool isExperimental;
        public string[] initialForCultures;
        public bool hasPercentageSpace;
        public bool hasPercentageInFront;
        public bool hasCustomLineBreaks;
        public bool hasNoSeparators;
        public bool hasPeriods = true;
        public bool canUseRomanNumbers;
        public bool hasPronouns;
        public bool isUsingMarkToMarkFontFeature;
    }
}
