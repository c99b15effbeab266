/*
 * Base asset for game effects: it holds the editor-set name, description, rarity, icon and drawing
 * rules, and leaves the actual behaviour to subclasses through OnApply, OnRemove and the other
 * abstract and virtual members. Apply and Remove register or unregister the effect with
 * PerksService when IsPerk is true and then run the subclass hook, while ConsumeAsNonPerk runs
 * only OnApply. CanBeDrawn chains an unlock check with stack-limit, blocking and fitness checks;
 * those last three pass by default outside an active game or before EffectsService is loaded.
 * Colours, sort order and storage-operation or nested-context values are derived from rarity,
 * positivity and the context type passed in.
 */
using System;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model.Effects;
using Rendania.WorldMap;


using Rendania.Tutorial;
using UnityEngine;

namespace Rendania.Model
{
    public abstract class EffectModel : SO, IPreviewableModel, ITextArgSource, IComparable<EffectModel>
    {
        protected const string CategoryMain = "Main";
        protected const string CategoryDescription = "Description";
        protected const string CategoryPerk = "Perk";
        protected const string CategoryEffect = "Effect";
        
        /// <summary>
        /// When set, GetIcon returns this instead of the subclass default icon.
        /// </summary>
        [AllowedNull] public Sprite overrideIcon;
        
        [SerializeField] private LocaText displayName;
        /// <summary>
        /// Its display text is the last tie-breaker in CompareTo.
        /// </summary>
        public LabelModel label;
        /// <summary>
        /// When true, the suffix text is appended after a single space to the full description.
        /// </summary>
        public bool hasSuffix;
        [SerializeField] private LocaText suffix;
        [SerializeField] protected LocaText description;

        [AllowedNull] public Sprite overrideFrame;
        [Space( 20 )] 
        public EffectRarity rarity;
        public int tradingBuyValue;
        
        public bool forcePerkChecks;
        public bool isEthereal;
        /// <summary>
        /// Only applies to perks; zero or less means no limit, otherwise drawing stops once the
        /// perk's stacks reach it, e.g. drawLimit 2 with 2 stacks blocks further draws.
        /// </summary>
        public int drawLimit;
        /// <summary>
        /// Passed to PerksService.AddPerk when the effect is applied as a perk.
        /// </summary>
        public bool forceHideOnHUD;

        
        public bool forceShowInEditorPreview;
        public bool forceHideInEditorPreview;
        /// <summary>
        /// Backs IsPositive, which subclasses may override; CompareTo reads this field directly
        /// rather than the property.
        /// </summary>
        [SerializeField] private bool isPositive;
        /// <summary>
        /// When true, GetColor uses the positive or negative reward colour instead of the rarity or
        /// type colour.
        /// </summary>
        public bool frameColorByPositive;

        [Space( 20 )] 
        public bool formatDescription = true;
        public ModelTag[] usabilityTags;
        /// <summary>
        /// For perks, drawing is refused while any of these effects is currently held as a perk.
        /// </summary>
        public EffectModel[] blockedBy;

        /// <summary>
        /// If true means the effect is a Perk displayed on HUD, otherwise applies instantly and displayed as Log!
        /// </summary>
        public abstract bool IsPerk { get; }

        public abstract string GetAmountText();
        protected abstract Sprite GetDefaultIcon();
        protected abstract Color GetTypeColor();
        public abstract bool HasImpactOn( BuildingModel building );
        protected abstract void OnApply( EffectContextType contextType, string contextModel, int contextId );


        private string DescriptionPreview
        {
            get { return GetDescriptionPreview(); }
        }

        public string Description
        {
            get { return GetFullDescription(); }
        }

        public string DisplayName
        {
            get
            {
                // Uses >= so every rarity ordered at or after Mythic gets the altar suffix.
                if ( rarity >= EffectRarity.Mythic )
                    return displayName.Text + " " + GetText( "Effect_AltarSuffix" );

                return displayName.Text;
            }
        }

        public string DisplayNameKey
        {
            get { return displayName.key; }
        }

        /// <summary>
        /// Subclasses override this to insert dynamic values; it is only consulted when
        /// formatDescription is true.
        /// </summary>
        protected virtual string FormatedDescription
        {
            get { return description.Text; }
        }

        protected virtual string GetDescriptionInfo
        {
            get { return "No dynamic arguments"; }
        }

        protected virtual bool DescriptionVisable
        {
            get { return true; }
        }

        public virtual bool CanInteract
        {
            get { return false; }
        }

        public virtual bool HasStoredAmount
        {
            get { return false; }
        }
        
        public virtual int GetStoredAmount
        {
            get { return 0; }
        }

        public virtual bool IsPositive
        {
            get { return isPositive; }
        }

        public virtual void Interact(){}
        public virtual void PreviewStart( EffectContextType contextType, int contextId ){}
        public virtual void PreviewEnd( EffectContextType contextType, int contextId ){}

        #region Old preview
        Sprite IPreviewableModel.Icon
        {
            get { return GetIcon(); }
        }
        

        #endregion
        
        protected string NewName
        {
            get { return Name; }
            set { Rename( value ); }
        }
        
        
        /// <summary>
        /// Suffix is added after formatting, so it never passes through FormatedDescription.
        /// </summary>
        private string GetFullDescription()
        {
            if ( hasSuffix )
                return GetRawDescription() + " " + suffix.Text;

            return GetRawDescription();
        }

        private string GetRawDescription()
        {
            if ( !formatDescription )
                return description.Text;
            
            return FormatedDescription;
        }
        
        public Sprite GetIcon()
        {
            if ( overrideIcon != null )
                return overrideIcon;

            return GetDefaultIcon();
        }

        /// <summary>
        /// Perks are registered under Name before the subclass hook runs; non-perk effects only run
        /// the hook.
        /// </summary>
        public void Apply(
            EffectContextType contextType = EffectContextType.None, 
            string contextModel = null, 
            int contextId = 0
        )
        {
            if ( DebugModes.DeepLogs )
                Log.Info( "[E] Apply: " + Name );

            if ( IsPerk )
                AddAsPerk();

            OnApply( contextType, contextModel, contextId );
        }

        /// <summary>
        /// Mirrors Apply: a perk is unregistered first, then OnRemove runs, which does nothing
        /// unless overridden.
        /// </summary>
        public void Remove(
            EffectContextType contextType = EffectContextType.None,
            string contextModel = null, 
            int contextId = 0
        )
        {
            if ( DebugModes.DeepLogs )
                Log.Info( "[E] Remove: " + Name );

            if ( IsPerk )
                RemoveFromPerks();

            OnRemove( contextType, contextModel, contextId );
        }

        protected virtual void OnRemove( EffectContextType contextType, string contextModel, int contextId )
        {
            
        }

        public virtual string GetRawAmountText()
        {
            return null;
        }
        
        /// <summary>
        /// Runs the effect's behaviour without touching PerksService, even when IsPerk is true.
        /// </summary>
        public void ConsumeAsNonPerk(
            EffectContextType contextType = EffectContextType.None, 
            string contextModel = null, 
            int contextId = 0
        )
        {
            OnApply( contextType, contextModel, contextId );
        }
        
        private void AddAsPerk()
        {
            PerksService.AddPerk( Name, forceHideOnHUD );
        }

        private void RemoveFromPerks()
        {
            PerksService.RemovePerk( Name );
        }

         public virtual float GetFloatAmount()
        {
            return 0f;
        }

        public virtual int GetIntAmount()
        {
            return 0;
        }

        public virtual string GetDescriptionArgument( int index )
        {
            return null;
        }

        public virtual string GetTooltipFootnote()
        {
            return null;
        }

        /// <summary>
        /// The &amp;&amp; chain short-circuits left to right, so later checks, including the
        /// FitnessService call, run only if the earlier ones pass.
        /// </summary>
        public virtual bool CanBeDrawn()
        {
            return IsUnlocked() && !ReachedLimit() && !IsBlockedByExistingEffects() && Fits();
        }

        private bool IsBlockedByExistingEffects()
        {
            // Without an active game or loaded effects there is no perk state to consult, so the
            // effect counts as unblocked.
            if ( !IsGameActive || !EffectsService.Loaded )
                return false;

            // Non-perk effects are never blocked by blockedBy.
            return IsPerk
                ? blockedBy.Any( PerksService.HasPerk )
                : false;
        }

        protected bool ReachedLimit()
        {
            if ( !IsGameActive || !EffectsService.Loaded )
                return false;

            // Example: a perk with drawLimit 3 and 3 stacks has reached its limit; drawLimit 0
            // never does.
            return IsPerk
                   && drawLimit > 0
                   && PerksService.GetStacks( Name ) >= drawLimit;
        }

        protected virtual bool Fits()
        {
            // Outside an active, loaded game every effect is treated as fitting.
            if ( !IsGameActive || !EffectsService.Loaded )
                return true;

            return FitnessService.Fits( this );
        }

        public virtual bool IsUnlocked()
        {
            return MetaConditionsService.IsUnlocked( this );
        }

        /// <summary>
        /// Any exception raised while building Description is replaced by placeholder text so
        /// previews still render.
        /// </summary>
        private string GetDescriptionPreview()
        {
            try
            {
                return Description;
            }
            catch ( Exception _ )
            {
                return "- fill missing elements -";
            }
        }

        protected Color GetDefaultColor()
        {
            return IsPositive
                ? Settings.RewardColorCommonPositive
                : Settings.RewardColorCommonNegative;
        }
        
        /// <summary>
        /// Only amounts above zero get the positive colour; zero and negatives get the negative
        /// one, and reversed swaps them, e.g. amount -5 with reversed true gives the positive
        /// colour.
        /// </summary>
        protected Color GetAmountColor( float amount, bool reversed = false )
        {
            return amount > 0 
                ? reversed ? Settings.RewardColorCommonNegative : Settings.RewardColorCommonPositive
                : reversed ? Settings.RewardColorCommonPositive : Settings.RewardColorCommonNegative;
        }

        /// <summary>
        /// Precedence: frameColorByPositive first, then the subclass type colour when rarity is the
        /// default value, otherwise the prefab colour for that rarity.
        /// </summary>
        public Color GetColor()
        {
            if ( frameColorByPositive )
                return IsPositive ? Settings.RewardColorCommonPositive : Settings.RewardColorCommonNegative;
            
            return rarity == default
                ? GetTypeColor()
                : GetColorFor( rarity );
        }

        /// <summary>
        /// Any rarity not listed, including the default, falls back to commonColor.
        /// </summary>
        private Color GetColorFor( EffectRarity rarity )
        {
            return rarity switch
            {
                EffectRarity.Uncommon => Prefabs.uncommonColor,
                EffectRarity.Rare => Prefabs.rareColor,
                EffectRarity.Epic => Prefabs.epicColor,
                EffectRarity.Legendary => Prefabs.legendaryColor,
                EffectRarity.Mythic => Prefabs.mythicColor,
                _ => Prefabs.commonColor
            };
        }

        /// <summary>
        /// Building and Order contexts get their own operation types; every other context maps to
        /// the generic Effect type.
        /// </summary>
        public StorageOperationType ContextToOperationType( EffectContextType contextType )
        {
            return contextType switch
            {
                EffectContextType.Building => StorageOperationType.BuildingEffect,
                EffectContextType.Order => StorageOperationType.OrderRewards,
                _ => StorageOperationType.Effect
            };
        }

        /// <summary>
        /// An empty context model falls back to the effect's own Name; otherwise Building, Event
        /// and Incident contexts report the context model and all others report Name.
        /// </summary>
        public string GetOperationModel( EffectContextType contextType, string contextModel )
        {
            if ( contextModel.IsNone() )
                return Name;

            return contextType switch
            {
                EffectContextType.Building => contextModel,
                EffectContextType.Event or EffectContextType.Incident => contextModel,
                
                _ => Name
            };
        }

        /// <summary>
        /// Building, Roll, Threat and ParentEffect contexts pass through unchanged to nested
        /// effects; any other context becomes ParentEffect, paired with this effect's Name from
        /// GetNestedContextModel.
        /// </summary>
        public EffectContextType GetNestedContextType( EffectContextType contextType )
        {
            return ShouldBeContextPassedAsNested( contextType )
                ? contextType
                : EffectContextType.ParentEffect;
        }

        public string GetNestedContextModel( EffectContextType contextType, string contextModel )
        {
            return ShouldBeContextPassedAsNested( contextType )
                ? contextModel
                : Name; // Default if parent
        }

        private bool ShouldBeContextPassedAsNested( EffectContextType contextType )
        {
            return contextType switch
            {
                EffectContextType.Building or EffectContextType.Roll or EffectContextType.Threat or EffectContextType.ParentEffect => true,
                _ => false
            };
        }

        /// <summary>
        /// Logs an error and returns false on mismatch; the caller decides whether to abort.
        /// </summary>
        protected bool IsSupportedContext( EffectContextType value, EffectContextType allowed )
        {
            if ( value != allowed )
            {
                Log.Error( $"{this} encountered context error! Expected context {allowed} but received {value}!" );
                return false;
            }

            return true;
        }

        private bool HasPerkChecks()
        {
            return IsPerk || forcePerkChecks;
        }

        /// <summary>
        /// Sort keys in order: rarity ascending, then negative before positive, then
        /// frameColorByPositive false before true, then label display text; for two effects of
        /// equal rarity, a negative one sorts before a positive one.
        /// </summary>
        public int CompareTo( EffectModel other )
        {
            if ( other == this )
                return 0;

            if ( other.rarity != rarity )
                return rarity.CompareTo( other.rarity );

            if ( other.isPositive != isPositive )
                return !isPositive ? -1 : 1;
            
            if ( other.frameColorByPositive != frameColorByPositive )
                return !frameColorByPositive ? -1 : 1;

            // At last alphabetically.
            return label.displayName.Text.CompareTo( other.label.displayName.Text );
        }

        /// <summary>
        /// Text argument sources read the full description and the per-index arguments from
        /// GetDescriptionArgument.
        /// </summary>
        string ITextArgSource.GetDescription()
        {
            return Description;
        }

        string ITextArgSource.GetDynamicText( int index )
        {
            return GetDescriptionArgument( index );
        }
    }
}
