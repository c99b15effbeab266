namespace Rendania.Services
{
    public interface IRichTextService : IService
    {
        string GetMinSecTimer( float seconds );
        string GetRichRangeText( int amount, int required );
        string GetRichReversedRangeText( int amount, int required );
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

        string GetRangeText( int amount, int required, bool fine ) =>
            $"<color={( fine ? ReachedColor : MissingColor )}>{amount}</color>/{required}";
    }
}
