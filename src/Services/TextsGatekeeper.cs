/*
 * Static shortcuts for reading localized strings from the TextsService held by
 * MainController.Instance, for code that has no service reference.
 */
using Rendania.Controller;

namespace Rendania.Services
{
    // Static entry point for any script, that needs texts
    public static class TextsGatekeeper
    {
        public static string GetText( string key ) =>
            MainController.Instance.AppServices.TextsService.GetLocaText( key );

        /// <summary>
        /// useDefault true reads the fallback-language table; false reads the current language,
        /// which itself falls back when a key is missing.
        /// </summary>
        public static string GetTextByFlag( string key, bool useDefault )
        {
            if ( !useDefault )
                return MainController.Instance.AppServices.TextsService.GetLocaText( key );
            else
                return MainController.Instance.AppServices.TextsService.GetDefaultLocaText( key );
        }
    }
}
