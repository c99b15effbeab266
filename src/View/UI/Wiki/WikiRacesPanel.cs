/*
 * Lists all races and previews the picked one. On start, the search bar gets the ordered races and
 * Rebuild. Rebuild refills slots and picks a default, and each pick moves the highlight and shows
 * that race in the preview.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using Rendania.WorldMap;
using Rendania.Model;

namespace Rendania.View.UI.Wiki
{
    public class WikiRacesPanel : WikiCategoryPanel
    {
        [SerializeField] private WikiRacePreview preview;
        [SerializeField] private RacesSearchBar searchBar;
        [SerializeField] private List<WikiRaceSlot> slots;

        private WikiRaceSlot current;

        protected override void OnStart() => SetUpSearchBar();

        private void SetUpSearchBar() => searchBar.SetUp( GetRaces(), Rebuild );

        protected override void OnShow() => searchBar.Refresh();

        private void Rebuild( List<RaceModel> models )
        {
            SetUpSlots( models );
            Pick( GetDefaultSlot() );
        }

        private void SetUpSlots( List<RaceModel> models )
        {
            var i = 0;
            foreach ( var race in models )
                this.GetOrCreate( slots, i++ ).SetUp( race, Pick );

            this.HideRest( slots, i );
        }

        private WikiRaceSlot GetDefaultSlot()
            => slots.FirstOrDefault( s => s.ActiveSelf )
            ?? slots.First();

        /// <summary>
        /// This list has no locked/unlocked split and no remapping of levels, so a level of 0 sorts
        /// first, with ties broken by order: levels 0, 2, 0 with orders 5, 1, 3 come out as (0,3),
        /// (0,5), (2,1).
        /// </summary>
        private IEnumerable<RaceModel> GetRaces() 
            => MB.Settings.Races
            .OrderBy( r => MB.MetaConditionsService.GetUnlockLevel( r ) )
            .ThenBy( r => r.order );

        private void Pick( WikiRaceSlot slot )
        {
            current?.Unhilight();
            current = slot;
            current.Highlight();

            preview.Show( current.Race );
        }

        private void EditorSetUp()
        {
            this.EnsureComponent( preview, out preview, "Content/Preview" );
            this.EnsureComponent( searchBar, out searchBar, "Content/Topics/SearchBar" );

            this.EnsureArray( slots, out slots );
        }
    }
}
