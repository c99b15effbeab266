/*
 * Lists buildings in the wiki and previews the picked one. On start, all previews are hidden,
 * blackboard preview requests are subscribed, and the search bar receives the building list with
 * Rebuild as its callback. Rebuild fills slots and picks a default. Each pick moves the highlight
 * and activates the preview panel that matches the building's type. currentSlot and currentPreview
 * hold the one highlighted slot and the one visible preview.
 */
using Rendania.Buildings;
using Rendania.Buildings.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    public class WikiBuildingsPanel : WikiCategoryPanel
    {
        [SerializeField] private GameObject activeMarker;
        [SerializeField] private SimplePreview simplePreview;
        [SerializeField] private InstitutionPreview institutionPreview;
        [SerializeField] private WorkshopPreview workshopPreview;
        [SerializeField] private BuildingsSearchBar searchBar;
        [SerializeField] private List<WikiBuildingSlot> slots;

        private WikiBuildingSlot currentSlot;
        private Component currentPreview;

        protected override void OnStart()
        {
            PrepareForEvents();
            PreparePreviews();
            SetUpSearchBar();
        }

        private void PrepareForEvents()
        {
            MB.BlackboardService
              .OnBuildingPreviewRequested
              .WhenActive( activeMarker )
              .Subscribe( ShowBuilding )
              .AddTo( this );
        }

        private void PreparePreviews()
        {
            // All previews start hidden because PickPanel only toggles the previous and the new
            // panel, so after the first pick exactly one is visible.
            simplePreview.SetActive( false );
            institutionPreview.SetActive( false );
            workshopPreview.SetActive( false );
        }

        private void SetUpSearchBar() => searchBar.SetUp( GetBuildings(), Rebuild );

        private void Rebuild( List<BuildingModel> models )
        {
            SetUpSlots( models );
            Pick( GetDefaultSlot() );
        }

        private void SetUpSlots( List<BuildingModel> models )
        {
            // i counts the slots filled and is then passed to HideRest as the first unused index:
            // for 3 models, slots 0 to 2 are set up and HideRest gets 3.
            var i = 0;
            foreach ( var building in models )
                this.GetOrCreate( slots, i++ ).SetUp( building, Pick );

            this.HideRest( slots, i );
        }

        /// <summary>
        /// Prefers the first slot whose own active flag is set and falls back to the first slot in
        /// the list; First throws if the list is empty.
        /// </summary>
        private WikiBuildingSlot GetDefaultSlot()
            => slots.FirstOrDefault( s => s.ActiveSelf )
            ?? slots.First();

        private void ShowBuilding( BuildingModel model )
        {
            // The search is reset before the slot lookup; First in GetSlotFor throws when no slot
            // holds the model.
            searchBar.ResetSearch();
            RequestPopup();
            GetSlotFor( model ).Pick();
        }

        protected override void OnShow() => searchBar.Refresh();

        private WikiBuildingSlot GetSlotFor( BuildingModel building ) => slots.First( ts => ts.Building == building );

        private IEnumerable<BuildingModel> GetBuildings()
        {
            // Only buildings whose category is on the HUD are kept: unlocked ones come first, by
            // display name, and locked ones follow, by unlock level.
            var unlocked = MB.Settings.Buildings
                .Where( ShouldBeShown )
                .Where( IsUnlocked )
                .OrderBy( b => b.displayName.Text );

            var locked = MB.Settings.Buildings
                .Where( ShouldBeShown )
                .Where( IsLocked )
                .OrderBy( GetUnlockLevel );

            return unlocked.Concat( locked );
        }

        private bool ShouldBeShown( BuildingModel building ) => building.category.isOnHUD;

        private bool IsLocked( BuildingModel building ) => !MB.MetaConditionsService.IsUnlocked( building );

        private bool IsUnlocked( BuildingModel building ) => MB.MetaConditionsService.IsUnlocked( building );

        private int GetUnlockLevel( BuildingModel building )
        {
            var level = MB.MetaConditionsService.GetUnlockLevel( building );

            // A level of zero or less sorts last: locked levels 3, 0 and 1 are listed as 1, 3,
            // then the zero-level building at int.MaxValue.
            if ( level <= 0 )
                return int.MaxValue;

            return level;
        }

        private void Pick( WikiBuildingSlot slot )
        {
            // The null check covers the first pick, when no slot is highlighted yet.
            currentSlot?.Unhilight();
            currentSlot = slot;
            currentSlot.Highlight();

            ShowPreviewFor( currentSlot.Building );
        }

        private void PickPanel( Component preview )
        {
            // Picking the panel already shown returns early, so it is not hidden and shown again.
            if ( currentPreview == preview )
                return;

            currentPreview?.SetActive( false );
            currentPreview = preview;
            currentPreview.SetActive( true );
        }

        private void ShowPreviewFor( BuildingModel model )
        {
            // InstitutionModel is tested before WorkshopModel, and any other building falls back
            // to the simple preview; each preview is filled before its panel is activated.
            if ( model is InstitutionModel institution )
            {
                institutionPreview.Show( institution );
                PickPanel( institutionPreview );
            }
            else if ( model is WorkshopModel workshop )
            {
                workshopPreview.Show( workshop );
                PickPanel( workshopPreview );
            }
            else
            {
                simplePreview.Show( model );
                PickPanel( simplePreview );
            }
        }

        private void EditorSetUp()
        {
            this.EnsureComponent( simplePreview, out simplePreview, "Previews/Simple" );
            this.EnsureComponent( institutionPreview, out institutionPreview, "Previews/Institution" );
            this.EnsureComponent( workshopPreview, out workshopPreview, "Previews/Workshop" );
            this.EnsureComponent( searchBar, out searchBar, "Content/Topics/SearchBar" );

            this.EnsureArray( slots, out slots );
        }
    }
}
