/*
 * TextsFilesLoader builds the string table for one language code in two steps. It loads the
 * bundled JSON asset from Resources at "Texts/<language>", then an optional loose file
 * "<dataPath>/Texts/<language>.json", and keys from the loose file overwrite or extend the bundled
 * ones. Both sources go through ParseJSON. ParseJSON replaces '|' with a zero-width space for
 * languages configured with custom line breaks, then deserializes with the controller's
 * cancellation token.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Rendania.Services
{
    // Loads JSON with texts for specified language and applies local overrides
    public class TextsFilesLoader : Serviceable
    {
        public const string LocalePath = "Texts/";
        public const string LocalOverridesPath = "Texts";
        readonly string language;

        public TextsFilesLoader( string language ) => this.language = language;

        public async UniTask<Dictionary<string, string>> GetTextsFromFile()
        {
            Log.Info( "[LOC] Loading original texts..." );
            var original = await GetOriginalTexts();
            var overrides = await GetLocalOverrideTexts();

            // A null result (no file or a failed read) makes the null-conditional comparison
            // false, so the bundled table is returned unchanged.
            if ( overrides?.Count > 0 )
                ApplyOverrides( original, overrides );

            Log.Info( "[LOC] Texts loaded." );
            return original;
        }

        void ApplyOverrides( Dictionary<string, string> original, Dictionary<string, string> overrides )
        {
            Log.Info( $"[LOC] Applying {overrides.Count} overrides..." );
            foreach ( var over in overrides )
                original[ over.Key ] = over.Value;
        }

        public async UniTask<Dictionary<string, string>> GetOriginalTexts()
        {
            // For language "en" this loads the Resources asset "Texts/en". If the asset is
            // missing, the cast yields null and json.text throws.
            TextAsset json = await Resources.LoadAsync<TextAsset>( LocalePath + language ).ToUniTask() as TextAsset;
            return await ParseJSON( json.text );
        }

        public async UniTask<Dictionary<string, string>> GetLocalOverrideTexts()
        {
            try
            {
                Log.Info( $"[LOC] Loading local overrides from {GetLocalOverridePath()}..." );
                // A missing override file is the normal case and returns null without logging an
                // exception.
                if ( !System.IO.File.Exists( GetLocalOverridePath() ) ) return null;

                Log.Info( "[LOC] Local overrides found." );
                return await ParseJSON( System.IO.File.ReadAllText( GetLocalOverridePath() ) );
            }
            catch ( Exception ex )
            {
                // Read or parse errors are logged and swallowed, so a broken override file never
                // blocks the bundled texts.
                Log.Exception( ex );
                return null;
            }
        }

        /// <summary>
        /// With language "en" this is Path.Combine(dataPath, "Texts", "en") plus ".json", i.e.
        /// dataPath/Texts/en.json.
        /// </summary>
        private string GetLocalOverridePath() => System.IO.Path.Combine( Application.dataPath, LocalOverridesPath, language ) + ".json";

        public async UniTask<Dictionary<string, string>> ParseJSON( string rawText ) =>
            await JSON.FromJsonAsync<Dictionary<string, string>>( 
                ProcessRawTexts( rawText, language ), 
                Controller.GetToken() 
            );
        
        private string ProcessRawTexts( string rawText, string language )
        {
            // TextsService.GetLanguage uses First, so a language code absent from the config
            // throws here.
            if( !TextsService.GetLanguage( language ).hasCustomLineBreaks )
                return rawText;

            // Every '|' becomes U+200B, a zero-width space, so the text gets invisible line-break
            // points.
            return rawText.Replace( '|', '\u200B' );
        }
    }
}
