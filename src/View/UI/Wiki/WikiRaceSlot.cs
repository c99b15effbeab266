/*
 * Wiki list entry for one race. SetUp stores the race and callback, activates the slot, and fills
 * the shared base, with icon, unlock state and unlock level supplied by these overrides. A click
 * returns this slot through the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Rendania.Model;

namespace Rendania.View.UI.Wiki
{
    public class WikiRaceSlot : WikiSlot
    {
        public RaceModel Race => race;

        private RaceModel race;
        private Action<WikiRaceSlot> callback;

        public void SetUp( RaceModel race, Action<WikiRaceSlot> callback )
        {
            this.race = race;
            this.callback = callback;

            SetActive( true );
            SetUpText( race.displayName.Text );
            SetUpSlot();
            SetAsLast();
        }

        protected override Sprite GetIcon() => race.icon;

        protected override bool IsUnlocked() => MB.MetaConditionsService.IsUnlocked( race );

        protected override int GetUnlockLevel() => MB.MetaConditionsService.GetUnlockLevel( race );

        protected override void OnClick() => callback( this );
    }
}
