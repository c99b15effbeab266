/*
 * Asset describing a good: icon, prefabs, category, tags, trade and consumption values, and
 * localized texts. Its descriptions pass the localized template key plus three generated lists to
 * GetText: buildings that produce the good, buildings that consume it, and races that need it, all
 * looked up in StaticRecipesService by the good's Name. During an active game, building and race
 * names get colour tags based on unlock, ownership and reveal state; outside a game they stay
 * plain.
 */
using System.Linq;
using System.Text;
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu( menuName = "Good" )]
    public class GoodModel : SO, IPreviewableModel, IModel
    {
        private const string LEFT_VERTICAL_GROUP = "Split/Left";
        private const string STATS_BOX_GROUP = "Split/Left/Stats";
        private const string GENERAL_SETTINGS_VERTICAL_GROUP = "Split/Left/General Settings/Split/Right";

        public bool isActive = true;
        public bool isOnHUD = true;
        public bool showStorageAmount = true;

        public Sprite icon;
        public GameObject prefab;
        public GoodsPile pilePrefab;
        public GoodCategoryModel category;
        public ModelTag[] tags;
        public string consoleId;

        public LocaText displayName;
        [SerializeField] private LocaText description;
        [SerializeField] private LocaText shortDescription;

        public float eatingFullness = 1f;
        public float burningTime = 1f;
        public float tradingSellValue = 1f;
        public float tradingBuyValue = 1.5f;
        
        public int order;
        
        public bool eatable;
        public bool canBeBurned;
        public bool skipOnExport;
        
        Sprite IPreviewableModel.Icon => icon;
        bool IModel.IsActive => isActive;

        public string Description => GetFullDescription();
        public string SimpleDescription => GetNoGradesDescription();
        public string ShortDescription => GetShortDescription();
        
        private bool NonActive => !isActive;

        private string NewName
        {
            get => Name;
            set => Rename( value );
        }

        /// <summary>
        /// Quotes the lowercased Name in the sprite tag and follows it with a space and the display
        /// name.
        /// </summary>
        public string GetNameWithIcon()
        {
            return "<sprite name=\"" + Name.ToLowerInvariant() + "\"> " + displayName.Text;
        }

        // Consider that if mod changes, static lists might become outdated
        private string GetFullDescription()
        {
            // The full description lists producers with grade icons, one per line;
            // SimpleDescription and ShortDescription list them comma-separated without grades. The
            // template receives sources, sinks and races in that order.
            return GetText(
                description.key,
                GetStaticSourcesList( true ),
                GetStaticSinksList(),
                GetStaticRacesList() );
        }

        private string GetNoGradesDescription()
        {
            return GetText(
                description.key,
                GetStaticSourcesList( false ),
                GetStaticSinksList(),
                GetStaticRacesList() );
        }

        private string GetShortDescription()
        {
            return GetText(
                shortDescription.key,
                GetStaticSourcesList( false ),
                GetStaticSinksList(),
                GetStaticRacesList() );
        }

        /// <summary>
        /// shown counts only visible buildings, so the first visible one gets no leading separator
        /// even when hidden ones came before it, e.g. hidden A, B, C gives "B, C".
        /// </summary>
        public string GetStaticSourcesList( bool withGrade )
        {
            var sb = new StringBuilder();
            var models = StaticRecipesService.GetSourcesFor( Name );

            for ( int i = 0, shown = 0; i < models.Count; i++ )
                if ( !models[i].hideAsSource )
                    if ( withGrade )
                        AppendNameWithGrade( sb, models[i], ++shown == 1 );
                    else
                        AppendName( sb, models[i], ++shown == 1 );

            return sb.ToString();
        }

        /// <summary>
        /// Returns null when no race needs the good, unlike the building lists, which return an
        /// empty string.
        /// </summary>
        public string GetStaticRacesList()
        {
            var sb = new StringBuilder();
            var models = StaticRecipesService.GetRacesWithNeedFor( Name );
            if ( models.Count == 0 )
                return null;

            sb.Append( GetRaceName( models[0] ) );

            for ( int i = 1; i < models.Count; i++ )
            {
                sb.Append( ", " );
                sb.Append( GetRaceName( models[i] ) );
            }

            return sb.ToString();
        }

        private string GetRaceName( RaceModel race )
        {
            // Races locked by meta conditions show grey localized locked text instead of their
            // name, whether or not a game is active.
            if ( !MetaConditionsService.IsUnlocked( race ) )
                return $"<color=#a9a9a9>{GetText( Texts.Locked )}</color>";

            if ( !IsGameActive )
                return race.pluralName.Text;

            return RacesService.IsRevealed( race )
                ? $"{"<color=#1EC4EC>"}{race.pluralName}{"</color>"}"
                : race.pluralName.Text;
        }

        private string GetStaticSinksList()
        {
            var sb = new StringBuilder();
            var models = StaticRecipesService.GetInstitutionsSinksFor( Name );

            // Uses the same hideAsSource flag as the sources list to hide buildings.
            for ( int i = 0, shown = 0; i < models.Count; i++ )
                if ( !models[i].hideAsSource )
                    AppendName( sb, models[i], ++shown == 1 );

            return sb.ToString();
        }

        /// <summary>
        /// A newline is written before every entry, including the first, so the list starts on a
        /// fresh line; later entries get a comma before their newline.
        /// </summary>
        private void AppendNameWithGrade( StringBuilder sb, BuildingModel model, bool isFirst )
        {
            if ( !isFirst )
                sb.Append( "," );

            sb.AppendLine();
            sb.Append( GetNameWithGrade( model ) );
        }

        private void AppendName( StringBuilder sb, BuildingModel model, bool isFirst )
        {
            if ( !isFirst )
                sb.Append( ", " );

            sb.Append( GetName( model ) );
        }

        /// <summary>
        /// The grade icon comes from the building's grade for this good; the coloured form puts a
        /// space before the icon, the plain form does not.
        /// </summary>
        private string GetNameWithGrade( BuildingModel model )
        {
            return IsGameActive && IsAvailable( model ) 
                ? $"{GetColorTagFor( model )}{model.displayName} {model.GetGradeOf( this ).GetTMPIcon()}{"</color>"}"
                : $"{model.displayName}{model.GetGradeOf( this ).GetTMPIcon()}";
        }

        private string GetName( BuildingModel model )
        {
            return IsGameActive && IsAvailable( model )
                ? $"{GetColorTagFor( model )}{model.displayName}{"</color>"}"
                : $"{model.displayName}";
        }

        /// <summary>
        /// A building counts as available when it is unlocked in game content or the player already
        /// has one.
        /// </summary>
        private bool IsAvailable( BuildingModel model )
        {
            return GameContentService.IsUnlocked( model ) || BuildingsService.HasAny( model );
        }

        /// <summary>
        /// Only called for available buildings, so orange means owned but not unlocked and blue
        /// means unlocked.
        /// </summary>
        private string GetColorTagFor( BuildingModel model )
        {
            return !GameContentService.IsUnlocked( model )
                ? "<color=#EC931E>"
                : "<color=#1EC4EC>";
        }

        /// <summary>
        /// Unlike GetNameWithIcon, the sprite name here is unquoted and no display name follows.
        /// </summary>
        public string GetTextIcon()
        {
            return "<sprite name=" + Name.ToLowerInvariant() + ">";
        }
    }
}
