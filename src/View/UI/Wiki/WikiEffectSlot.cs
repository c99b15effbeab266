/*
 * Wiki list entry for one effect. SetUp stores the effect and click callback, activates the slot,
 * and fills the shared base, whose icon, unlock state and unlock level come from these overrides.
 * A click returns this slot through the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Rendania.Model;

namespace Rendania.View.UI.Wiki
{
    public class WikiEffectSlot : WikiSlot
    {
        public EffectModel Effect => effect;

        private EffectModel effect;
        private Action<WikiEffectSlot> callback;

        public void SetUp( EffectModel effect, Action<WikiEffectSlot> callback )
        {
            this.effect = effect;
            this.callback = callback;

            SetActive( true );
            SetUpText( effect.DisplayName );
            SetUpSlot();
            SetAsLast();
        }

        protected override Sprite GetIcon() => effect.GetIcon();

        protected override bool IsUnlocked() => MB.MetaConditionsService.IsUnlocked( effect );

        protected override int GetUnlockLevel() => MB.MetaConditionsService.GetUnlockLevel( effect );

        protected override void OnClick() => callback( this );
    }
}
