/*
 * Wiki list entry for one building. SetUp stores the building and a click callback, activates the
 * slot, and fills the shared slot base. The overrides give that base the building's icon, unlock
 * state and unlock level from MetaConditionsService. A click hands this slot back through the
 * stored callback.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rendania.Buildings;

namespace Rendania.View.UI.Wiki
{
    public class WikiBuildingSlot : WikiSlot
    {
        public BuildingModel Building => building;

        private BuildingModel building;
        private Action<WikiBuildingSlot> callback;

        public void SetUp( BuildingModel building, Action<WikiBuildingSlot> callback )
        {
            this.building = building;
            this.callback = callback;

            SetActive( true );
            SetUpText( building.displayName.Text );
            SetUpSlot();
            SetAsLast();
        }

        protected override Sprite GetIcon() => building.icon;

        protected override bool IsUnlocked() => MB.MetaConditionsService.IsUnlocked( building );

        protected override int GetUnlockLevel() => MB.MetaConditionsService.GetUnlockLevel( building );

        protected override void OnClick() => callback( this );
    }
}
