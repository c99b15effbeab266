/*
 * Defines a race asset: its sprites and localized texts, villager prefabs, sounds, name pools,
 * need lists, resolve and reputation tuning, and per-building-tag characteristics. The
 * need-category and characteristic lookups are built on the first query and kept afterwards, so
 * later edits to needs or characteristics are not reflected in them. GetFullDescription starts
 * from the description and appends an optional reveal-effect suffix and an optional needs suffix,
 * each formatted through GetText. RaceCharacteristicModel pairs one building tag with up to three
 * optional effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model.Sound;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.InputSystem;
using static Rendania.Texts;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Actors/Race")]
    public class RaceModel : SO, IPreviewableModel, IModel
    {
        [Header("Presentation")]
        public Sprite icon;
        public Sprite roundIcon;
        public Sprite widePortrait;
        public Sprite lowResolveNewsIcon;
        public Sprite raceResolveIcon;
        public LocaText displayName;
        public LocaText pluralName;
        public LocaText shortDescription;
        public LocaText description;
        public LocaText passiveEffectDesc;
        public int order;
        public InputAction assignAction;

        [Header("Tag")]
        public ModelTag tag;

        [Header("Prefabs")]
        public Villager malePrefab;
        public Villager femalePrefab;

        [Header("Sounds")]
        public RacialSound avatarClickSound;
        public RacialSound ambientSounds;
        public SoundRef favoringStartSound;

        [Header("Names")]
        public string[] maleNames;
        public string[] femaleNames;

        public float minResolve;

        [Header("Resolve Presentation")]
        public LocaText resilienceLabel;

        [Header("Needs")]
        public NeedModel[] needs;
        public NeedModel racialHousingNeed;

        public float needsInterval;
        public bool isActive = true;
        public bool isEssential = true;

        [AllowedNull] public ResolveEffectModel hungerEffect;
        [AllowedNull] public ResolveEffectModel homelessPenalty;
        [AllowedNull] public ResolveEffectModel hostilityPenalty;
        public int hungerTolerance = 3;

        /// <summary>
        /// Stays null until the first HaveNeedFromCategory call fills it from needs, and is never
        /// rebuilt after that.
        /// </summary>
        private HashSet<NeedCategoryModel> needsCategoriesLookup;

        [Header("Stats")]
        public float baseSpeed = 1.8f;
        public float initialResolve = 30f;
        public float maxResolve = 100f;
        public ResolveEffectModel[] initialEffects;

        [Header("Resolve")]
        public float resolvePositveChangePerSec = 1f;
        public float resolveNegativeChangePerSec = 1f;
        public float resolveNegativeChangeDiffFactor = 1f;

        [Header("Characteristics")]
        public RaceCharacteristicModel[] characteristics;

        /// <summary>
        /// Keyed by each characteristic's tag; ToDictionary throws ArgumentException if two
        /// characteristics share a tag, so tags must be unique within characteristics.
        /// </summary>
        private Dictionary<BuildingTagModel, RaceCharacteristicModel> characteristicsCache;

        [Header("Resolve Reputation")]
        public float reputationPerSec = .02f;
        public int minPopulationToGainReputation = 1;
        public Vector2 resolveForReputationTreshold = new Vector2(.5f, .9f);
        public float maxReputationFromResolvePerSec = 1f;
        public float reputationTresholdIncreasePerReputation = .03f;
        public float resolveToReputationRatio = .5f;
        public float populationToReputationRatio = .7f;

        [Header("Death penalties")]
        public EffectModel[] deathEffects;

        [Header("Reveal Effect")]
        public EffectModel revealEffect;

        Sprite IPreviewableModel.Icon => icon;

        //--------------------------------

        bool IModel.IsActive => isActive;
        private bool NonActive => !isActive;

        /// <summary>
        /// Scans the needs array linearly on every call, with no cache unlike the category check.
        /// </summary>
        public bool HasNeed(NeedModel need) { return needs.Contains(need); }

        public bool HaveNeedFromCategory(NeedCategoryModel category)
        {
            // For example, needs with categories A, A and B produce the set {A, B}.
            if (needsCategoriesLookup == null)
                needsCategoriesLookup = new HashSet<NeedCategoryModel>(needs
                    .Select(n => n.category)
                    .Distinct());

            return needsCategoriesLookup.Contains(category);
        }

        public Villager GetPrefabFor(bool isMale) { return isMale ? malePrefab : femalePrefab; }

        public bool HasCharacteristicsFor(BuildingTagModel tag)
        {
            // Both this method and GetCharacteristicsFor fill the cache, so whichever runs first
            // builds it.
            if (characteristicsCache == null)
                characteristicsCache = characteristics.ToDictionary(c => c.tag, c => c);

            return characteristicsCache.ContainsKey(tag);
        }

        public RaceCharacteristicModel GetCharacteristicsFor(BuildingTagModel tag)
        {
            if (characteristicsCache == null)
                characteristicsCache = characteristics.ToDictionary(c => c.tag, c => c);

            // With assertions off, a missing tag falls through to the indexer, which throws
            // KeyNotFoundException; call HasCharacteristicsFor first when the tag may be absent.
            if (DebugModes.Assertions)
                Assert.IsTrue(characteristicsCache.ContainsKey(tag), $"{Name} does not contain any charactertistic for {tag.Name}");

            return characteristicsCache[tag];
        }

        public string GetDisplayNameFor(int amount)
        {
            // Zero and negative amounts also get the singular: 0 or 1 gives displayName, 2 gives
            // pluralName.
            if (amount <= 1)
                return displayName.Text;

            return pluralName.Text;
        }

        public string GetFullDescription(bool withRevealEffect, bool withNeeds)
        {
            var result = new StringBuilder();

            result.Append(description.Text);

            // The reveal suffix needs both the caller's flag and MetaPerksService reporting the
            // effect unlocked for this race's Name, and then reads revealEffect.Description.
            if (withRevealEffect && MetaPerksService.IsRevealEffectUnlocked(Name))
                result.Append(GetText(Content.Races.RevealEffectSufixKey, revealEffect.Description));

            if (withNeeds)
                result.Append(GetText(Content.Races.NeedsSufixKey, GetNeedsList()));

            return result.ToString();
        }

        /// <summary>
        /// Passes the period setting, the naming function and the visibility filter to
        /// ToCommaSeparatedList.
        /// </summary>
        private string GetNeedsList() => needs.ToCommaSeparatedList(ShouldUsePeriods(), GetNeedName, ShouldShowNeedInDescription);

        /// <summary>
        /// Needs without a referenceGood are left out, since GetNeedName reads that good's name.
        /// </summary>
        private bool ShouldShowNeedInDescription(NeedModel need) => need.isVisible && need.referenceGood != null;

        private string GetNeedName(NeedModel need) => need.referenceGood.GetNameWithIcon();


        //--------------------------------

        private void SortNeeds()
        {
            // Reorders by each need's order value, keeping ties in their current order, then calls
            // SetAsDirty.
            needs = needs.OrderBy(n => n.order).ToArray();
            SetAsDirty();
        }
    }


    /// <summary>
    /// One entry of RaceModel.characteristics; tag is the lookup key, and any of the three effects
    /// may be null.
    /// </summary>
    [Serializable]
    public class RaceCharacteristicModel
    {
        public BuildingTagModel tag;

        [AllowedNull]
        public VillagerPerkModel effect;

        [AllowedNull]
        public EffectModel globalEffect;

        [AllowedNull]
        public BuildingPerkModel buildingPerk;
    }
}
