/*
 * TextsService keeps two string tables. The fallback table is loaded once from
 * Config.fallbackLoca. The current table is reloaded every time ClientPrefsService.Language emits,
 * and OnTextsChanged fires after each reload. A lookup tries the current table, then the fallback
 * table, then returns the key itself, wrapped as ">key<" unless the build hides that markup. Once
 * the service is loaded, an update loop keeps CultureInfo.CurrentCulture equal to the culture of
 * the current language. The remaining helpers format percentages, pronouns and number options from
 * the current LanguageConfig, with defaults while none is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Cysharp.Threading.Tasks;
using Rendania.Model.Configs;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services
{
    public interface ITextsService : IService
    {
        string CurrentLocaCode { get; }
        LocaConfig Config { get; }
        Subject<string> OnTextsChanged { get; }

        string GetLocaText( string key );
        string GetDefaultLocaText( string key );
        bool HasKey( string key );
        string[] GetSupportedLanguages();
        string GetDisplayNameFor( string code );
        int GetIndexOf( string code );
        string GetCodeFromDisplayName( string displayName );
        LanguageConfig GetLanguage( string code );
        LanguageConfig GetLanguage( int index );
        bool IsSupported( string code );
        void SetCulture( string language );
        bool IsUserCultureSupported(  );
        string GetPercentageSign();
        bool HasPercentageSignInFront();
        string GetPercentage( int amount, bool showPlus = false, bool showMinus = false );
        bool ShouldUseCustomLineBreaks();
        bool ShouldUsePeriods();
        bool ShouldUseRoman();
        bool HasLocaNoSeparators();
        string GetTextWithPronouns( string rawText );
        bool ShouldUseMarkToMarkFontFeature();
    }

    // Loads, stores and changes language
    public class TextsService : Service, ITextsService
    {
        // These symbols are mandatory for correct usage of Unity Rich Text
        const string PercSign = "%";
        const string PercNBSSign = "\u00A0%";
        const string MinusSign = "–"; // They are not identical!
        const string PlusSign = "+";
        const string pronounsMarker = "{P:";
        /// <summary>
        /// Matches tokens such as "{P:a/b}"; group 1 captures "a/b", which is later split on '/'.
        /// </summary>
        const string pronounsRegexPattern = @"\{P:(\w+/\w+)\}";
        
        public string CurrentLocaCode => currentLanguage.code;
        public LocaConfig Config => Settings.locaConfig;

        /// <summary>
        /// Stays null until the first LoadTextsAsync finishes, so HasKey and GetLocaText throw if
        /// called before OnLoading completes.
        /// </summary>
        Dictionary<string, string> texts;
        /// <summary>
        /// Loaded once in OnLoading and never replaced; GetDefaultLocaText and GetNoTranslationText
        /// both depend on it being set.
        /// </summary>
        Dictionary<string, string> fallbackTexts;

        LanguageConfig currentLanguage;

        /// <summary>
        /// Starts as the thread culture at construction; it changes only through SetCulture.
        /// </summary>
        public CultureInfo CurrentCulture { get; private set; } = CultureInfo.CurrentCulture;

        public Subject<string> OnTextsChanged { get; } = new Subject<string>();

        /// <summary>
        /// Language changes come from ClientPrefsService, so that service must be loaded first.
        /// </summary>
        protected override IService[] GetDependencies() => new IService[] {
            ClientPrefsService 
        };
        
        protected override async UniTask OnLoading()
        {
            // The language subscription is set up before the fallback load is awaited, so the
            // current-language load can run alongside it. The final wait then covers whichever
            // load finishes later.
            PrepareUpdate();
            PrepareForLanguageChanges();
            await LoadFallbackTexts();

            // Polls every Update until the first current-language table is assigned; cancellation
            // follows the controller token.
            await UniTask.WaitUntil( () => texts != null, PlayerLoopTiming.Update, Controller.GetToken() );
        }

        void PrepareUpdate()
        {
            // The Where filter keeps SelfUpdate from running until the whole service, including
            // the wait for texts, has finished loading.
            RXService.EveryUpdate()
                .Where( _ => Loaded )
                .Subscribe( _ => SelfUpdate() )
                .AddTo( Controller.GetToken() );
        }

        async UniTask LoadFallbackTexts()
        {
            fallbackTexts = await GetTextsFromFile( Config.fallbackLoca );
        }

        void PrepareForLanguageChanges()
        {
            // Load new language texts
            ClientPrefsService.Language
                .Subscribe( LoadTexts );
        }

        void LoadTexts( string language )
        {
            // Unsupported or null codes are swapped for a valid one before loading. Forget means
            // exceptions from the async load are not surfaced to the caller.
            LoadTextsAsync( ValidateCode( language ) ).Forget();
        }

        private async UniTask LoadTextsAsync( string language )
        {
            // The table is swapped in first, then the language and culture are set, and
            // OnTextsChanged is sent last, so subscribers see a consistent state. If two loads
            // overlap, the one that finishes last wins.
            texts = await GetTextsFromFile( language );
            currentLanguage = GetLanguage( language );
            SetCulture( language );
            OnTextsChanged.OnNext( language );
        }

        async UniTask<Dictionary<string, string>> GetTextsFromFile( string language ) => 
            await new TextsFilesLoader( language ).GetTextsFromFile();

        // Get the effective text based on the loaded language (texts)
        public string GetLocaText( string key )
        {
            // Null or empty keys get a fixed marker string and are never looked up.
            if ( string.IsNullOrEmpty( key ) ) return ">Missing key<";

            if ( !HasKey( key ) )
                return GetNoTranslationText( key );

            return texts[ key ];
        }

        public string GetDefaultLocaText( string key )
        {
            if ( string.IsNullOrEmpty( key ) ) return ">Missing key<";

            if ( !fallbackTexts.ContainsKey( key ) )
                return GetNoTranslationText( key );

            return fallbackTexts[ key ];
        }

        public bool HasKey( string key )
        {
            return texts.ContainsKey( key );
        }

        /// <summary>
        /// For key "menu.play" missing from both tables, this returns "&gt;menu.play&lt;", or
        /// "menu.play" when the build sets hideMissingTextsMarkup.
        /// </summary>
        string GetNoTranslationText( string key )
        {
            if ( fallbackTexts.ContainsKey( key ) )
                return fallbackTexts[ key ];

            if ( !Controller.Build.hideMissingTextsMarkup )
                return $">{key}<";

            return key;
        }

        string ValidateCode( string language )
        {
            if ( IsSupported( language ) ) return language;

            // Falls back to the first entry of Config.languages; First throws if that list is
            // empty.
            return Config.languages.First().code;
        }

        /// <summary>
        /// Lists only the languages IsActive accepts, in config order; GetIndexOf and
        /// GetLanguage(int) both index into this list.
        /// </summary>
        public string[] GetSupportedLanguages() => 
            Config.languages
                .Where( IsActive )
                .Select( s => s.code )
                .ToArray();

        public string GetDisplayNameFor( string code ) => GetLanguage( code ).displayName;

        /// <summary>
        /// Returns -1 for a code that is unknown, inactive or experimental in a non-experimental
        /// build.
        /// </summary>
        public int GetIndexOf( string code ) => Array.IndexOf( GetSupportedLanguages(), code );

        /// <summary>
        /// First throws InvalidOperationException when no language has this display name.
        /// </summary>
        public string GetCodeFromDisplayName( string displayName ) => Config.languages.First( l => l.displayName == displayName ).code;

        public LanguageConfig GetLanguage( string code ) => Config.languages.First( l => l.code == code );

        /// <summary>
        /// The index counts supported languages only, not all configured ones.
        /// </summary>
        public LanguageConfig GetLanguage( int index ) => GetLanguage( GetSupportedLanguages()[ index ] );

        public bool IsSupported( string code ) => code != null && Config.languages.Any( l => IsActive( l ) && l.code == code );

        bool IsActive( LanguageConfig lc )
        {
            if ( !lc.isActive ) return false;

            // Experimental languages count as active only in builds flagged experimental.
            if ( lc.isExperimental && !Build.isExperimental ) return false;

            return true;
        }

        // Return a different sign for english, or other language where we put a 
        // simple space between number and percentage sign (NBS mainly)
        public string GetPercentageSign()
        {
            if ( currentLanguage != null && currentLanguage.hasPercentageSpace )
                return PercNBSSign;

            return PercSign;
        }
        
        public bool HasPercentageSignInFront()
        {
            return currentLanguage != null && currentLanguage.hasPercentageInFront;
        }

        // Create Percentage text with valid symbols for current language
        public string GetPercentage( int amount, bool showPlus = false, bool showMinus = false )
        {
            // The format "0;0" prints the absolute value, so only GetSignFor adds a minus. For
            // example, -15 with showMinus gives "–15%", with a no-break space before % when
            // hasPercentageSpace is set, or "–%15" when the sign goes in front. With showMinus
            // false it gives "15%".
            if ( !HasPercentageSignInFront() )
                return $"{GetSignFor( amount, showPlus, showMinus )}{amount:0;0}{GetPercentageSign()}";
            else
                return $"{GetSignFor( amount, showPlus, showMinus )}{GetPercentageSign()}{amount:0;0}";
        }

        // Return a small sign for negative number, when requested
        string GetSignFor( int amount, bool showPlus, bool showMinus )
        {
            // Zero never gets a sign. The null return interpolates as an empty string.
            if ( amount < 0 & showMinus ) return MinusSign;
            if ( amount > 0 & showPlus ) return PlusSign;
            return null;
        }

        // Changing culture is optional and it's used only to determine number format
        // Not recommended to change CurrentCulture mid-game, as texts and numbers format won't sync
        public void SetCulture( string language )
        {
            // The culture name comes from the language config; the CultureInfo constructor throws
            // if the name is not recognized.
            CurrentCulture = new CultureInfo( GetLanguage( language ).culture );
        }

        void SelfUpdate()
        {
            // Runs every frame after loading. It compares LCIDs so the thread culture is
            // reassigned only when it has drifted from CurrentCulture.
            if ( CultureInfo.CurrentCulture.LCID != CurrentCulture.LCID )
            {
                Log.Info( $"[LOC] Adjusting culture from {CultureInfo.CurrentCulture.Name} to {CurrentCulture.Name}" );
                CultureInfo.CurrentCulture = CurrentCulture;
                Log.Info( $"[LOC] Culture adjusted." );
            }
        }

        public bool ShouldUseCustomLineBreaks()
        {
            return currentLanguage != null && currentLanguage.hasCustomLineBreaks;
        }

        public bool ShouldUseMarkToMarkFontFeature()
        {
            return currentLanguage != null && currentLanguage.isUsingMarkToMarkFontFeature;
        }

        public bool HasLocaNoSeparators()
        {
            return currentLanguage != null && currentLanguage.hasNoSeparators;
        }

        public bool ShouldUsePeriods()
        {
            // Unlike the other flags, periods are enabled when no language is set yet.
            return currentLanguage == null || currentLanguage.hasPeriods;
        }

        public bool ShouldUseRoman()
        {
            return currentLanguage != null && currentLanguage.canUseRomanNumbers;
        }

        public bool IsUserCultureSupported(  )
        {
            // Compares the installed UI culture's full name (such as "de-DE"), two-letter code
            // ("de") and three-letter code ("deu") with each configured language's
            // initialForCultures. Active flags are not checked here.
            CultureInfo installed = CultureInfo.InstalledUICulture;
            foreach ( var locale in Config.languages )
                foreach ( string culture in locale.initialForCultures )
                    if ( installed.Name == culture || installed.TwoLetterISOLanguageName == culture || installed.ThreeLetterISOLanguageName == culture )
                        return true;

            return false;
        }

        public string GetTextWithPronouns(string rawText)
        {
            // Without a language or pronoun support, the tokens are left in the text untouched.
            if (currentLanguage == null || !currentLanguage.hasPronouns) return rawText;
            if (!rawText.Contains(pronounsMarker)) return rawText;

            return Regex.Replace(rawText, pronounsRegexPattern, match =>
            {
                var pronouns = match.Groups[1].Value.Split('/');
                
                // handType picks the variant by index. For "{P:a/b}", handType 1 gives "b", and
                // any index HasIndex rejects gives "a".
                return ListShuffler.HasIndex(pronouns, MetaStateService.Narration.handType)
                    ? pronouns[MetaStateService.Narration.handType]
                    : pronouns[0];            
            });
        }
    }
}
