/*
 * Holds the localization keys that code names directly, grouped by topic in nested classes, plus
 * one call passed on to the texts service. Each key is a constant string, so changing a value
 * changes which text every caller looks up.
 */
using Rendania.Services;

namespace Rendania
{
    // Keys of the texts that the code names itself
    public static class Texts
    {
        public const string Locked = "GameUI_Locked";
        public const string Unkwnon = "GameUI_Unknown";
        /// <summary>
        /// The three season names, then the four quarters, all under the Season_ prefix.
        /// </summary>
        public const string Drizzle = "Season_Drizzle";
        public const string Clearance = "Season_Clearance";
        public const string Storm = "Season_Storm";
        public const string Quarter1 = "Season_Quarter1";
        public const string Quarter2 = "Season_Quarter2";
        public const string Quarter3 = "Season_Quarter3";
        public const string Quarter4 = "Season_Quarter4";
        public const string None = "GameUI_None";
        public const string Other = "GameUI_Other";
        /// <summary>
        /// Ends in an underscore, so it serves as the start of a key rather than a whole one.
        /// </summary>
        public const string KeyBindingActionPrefix = "KeyBinding_Action_";

        /// <summary>
        /// One key per rarity level, plus one for no rarity.
        /// </summary>
        public static class RarityKeys
        {
            public const string Common = "Rarity_Common";
            public const string Uncommon = "Rarity_Uncommon";
            public const string Rare = "Rarity_Rare";
            public const string Epic = "Rarity_Epic";
            public const string Legendary = "Rarity_Legendary";
            public const string Mythic = "Rarity_Mythic";
            public const string None = "Rarity_None";
        }

        /// <summary>
        /// Keys for the names of the left, right and middle mouse buttons.
        /// </summary>
        public static class MainInputTexts
        {
            public const string LMB = "MainInput_LMB";
            public const string RMB = "MainInput_RMB";
            public const string MMB = "MainInput_MMB";
        }

        public static class Effects
        {
            public const string PerMinute = "Effect_PerMinute";
        }

        /// <summary>
        /// Keys of the autopause news: glades by danger, season starts, newcomers and the trader's
        /// arrival and departure.
        /// </summary>
        public static class AutopauseNews
        {
            public const string NewsPrefix = "Autopause_NewsPrefix";
            public const string ForbiddenGladeNews = "Autopause_ForbiddenGladeNews";
            public const string DangerousGladeNews = "Autopause_DangerousGladeNews";
            public const string AnyGladeNews = "Autopause_AnyGladeNews";
            public const string DrizzleStartNews = "Autopause_DrizzleStartNews";
            public const string ClearanceStartNews = "Autopause_ClearanceStartNews";
            public const string StormStartNews = "Autopause_StormStartNews";
            public const string NewcomersNews = "Autopause_NewcomersNews";
            public const string TraderArrivalNews = "Autopause_TraderArrivalNews";
            public const string TraderDepartureNews = "Autopause_TraderDepartureNews";
        }

        public static class Content
        {
            public static class Races
            {
                public const string RevealEffectSufixKey = "Content_Races_RevealEffectSufix";
                public const string NeedsSufixKey = "Content_Races_NeedsSufix";
            }
        }

        /// <summary>
        /// Asks the texts service on every call rather than caching the answer, so it follows any
        /// change there.
        /// </summary>
        public static bool ShouldUsePeriods() => Serviceable.TextsService.ShouldUsePeriods();
    }
}
