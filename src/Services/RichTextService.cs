namespace Rendania.Services
{
    public interface IRichTextService : IService
    {
        string GetMinSecTimer( float seconds );
        string GetRichRangeText( int amount, int required );
        string GetRichReversedRangeText( int amount, int required );
        string GetColoredCounter( int amount, bool colorize = false );
        string GetFormatedCounter( int amount, bool colorize = true );
    }

    // Numbers as rich text: timers and progress towards a target
    public class RichTextService : Service, IRichTextService
    {
        const string ReachedColor = "#7FBF3F";
        const string MissingColor = "#D9493F";

        public string GetMinSecTimer( float seconds )
        {
            var total = UnityEngine.Mathf.Max( 0, UnityEngine.Mathf.CeilToInt( seconds ) );
            return $"{total / 60}:{total % 60:00}";
        }

        /// <summary>
        /// The amount is coloured by whether it reached the required amount.
        /// </summary>
        public string GetRichRangeText( int amount, int required ) => GetRangeText( amount, required, amount >= required );

        /// <summary>
        /// For a limit: the amount is coloured by whether it stayed within the required amount.
        /// </summary>
        public string GetRichReversedRangeText( int amount, int required ) => GetRangeText( amount, required, amount <= required );

        /// <summary>
        /// The amount, green when it is not below zero and red when it is, if colored.
        /// </summary>
        public string GetColoredCounter( int amount, bool colorize = false ) => Colorize( amount.ToString(), amount, colorize );

        /// <summary>
        /// The amount with its sign, as "+3" or "-2".
        /// </summary>
        public string GetFormatedCounter( int amount, bool colorize = true ) => Colorize( amount.ToString( "+0;-0;0" ), amount, colorize );

        static string Colorize( string text, int amount, bool colorize ) =>
            colorize ? $"<color={( amount >= 0 ? ReachedColor : MissingColor )}>{text}</color>" : text;

        string GetRangeText( int amount, int required, bool fine ) =>
            $"<color={( fine ? ReachedColor : MissingColor )}>{amount}</color>/{required}";
    }
}
