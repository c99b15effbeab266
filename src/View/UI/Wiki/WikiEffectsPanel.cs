/*
 * Lists the effects found in the season rewards of every pickable biome and previews the picked
 * one. On start, the search bar gets the effect list and Rebuild. Rebuild refills slots and picks
 * a default, and each pick moves the highlight and shows the effect in the single preview.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Rendania.WorldMap;
using Rendania.Model;

namespace Rendania.View.UI.Wiki
{
    public class WikiEffectsPanel : WikiCategoryPanel
    {
        [SerializeField] private WikiEffectPreview preview;
        [SerializeField] private EffectsSearchBar searchBar;
        [SerializeField] private List<WikiEffectSlot> slots;

        private WikiEffectSlot current;

        protected override void OnStart() => SetUpSearchBar();

        private void SetUpSearchBar() => searchBar.SetUp( GetEffects(), Rebuild );

        private void Rebuild( List<EffectModel> models )
        {
            SetUpSlots( models );
            Pick( GetDefaultSlot() );
        }

        private void SetUpSlots( List<EffectModel> models )
        {
            // i ends as the count of slots filled and is passed to HideRest as the first unused
            // index.
            var i = 0;
            foreach ( var effect in models )
                this.GetOrCreate( slots, i++ ).SetUp( effect, Pick );

            this.HideRest( slots, i );
        }

        private WikiEffectSlot GetDefaultSlot()
            => slots.FirstOrDefault( s => s.ActiveSelf )
            ?? slots.First();

        private IEnumerable<EffectModel> GetEffects()
        {
            // Distinct drops effects that appear in more than one biome or season reward. The
            // query is lazy, so the unlocked and locked sequences each re-run the traversal when
            // enumerated.
            var effects = GetAllPlayableBiomes()
                .SelectMany( b => b.seasons.SeasonRewards.SelectMany( sr => sr.effectsTable.GetAllEffects() ) )
                .Distinct();

            var unlocked = effects
                .Where( IsUnlocked )
                .OrderBy( b => b.DisplayName );

            var locked = effects
                .Where( IsLocked )
                .OrderBy( GetUnlockLevel );

            return unlocked.Concat( locked );
        }

        protected override void OnShow() => searchBar.Refresh();

        private BiomeModel[] GetAllPlayableBiomes() => MB.Settings.biomes.Where( b => b.canBePicked ).ToArray();

        private bool IsLocked( EffectModel effect ) => !MB.MetaConditionsService.IsUnlocked( effect );

        private bool IsUnlocked( EffectModel effect ) => MB.MetaConditionsService.IsUnlocked( effect );

        private int GetUnlockLevel( EffectModel effect )
        {
            var level = MB.MetaConditionsService.GetUnlockLevel( effect );

            // Levels of zero or less become int.MaxValue, so such effects sort after every locked
            // effect that has a positive level.
            if ( level <= 0 )
                return int.MaxValue;

            return level;
        }

        private void Pick( WikiEffectSlot slot )
        {
            // The null check covers the first pick, before any slot is current.
            current?.Unhilight();
            current = slot;
            current.Highlight();

            preview.Show( current.Effect );
        }

        private void EditorSetUp()
        {
            this.EnsureComponent( preview, out preview, "Content/Preview" );
            this.EnsureComponent( searchBar, out searchBar, "Content/Topics/SearchBar" );

            this.EnsureArray( slots, out slots );
        }
    }
}
