/*
 * A wiki slot for a plain topic: it is always unlocked, has no icon and reports a click to the
 * callback given in SetUp. SetUp activates the slot, sets its label, applies the shared slot setup
 * and then calls SetAsLast.
 */
using System;
using Rendania.Model.Configs;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    public class WikiBasicSlot : WikiSlot
    {
        WikiTopic topic;
        Action<WikiBasicSlot> callback;

        public WikiTopic Topic => topic;

        public void SetUp(WikiTopic topic, Action<WikiBasicSlot> callback)
        {
            this.topic = topic;
            this.callback = callback;

            SetActive(true);
            SetUpText(topic.label.Text);
            SetUpSlot();
            SetAsLast();
        }

        protected override Sprite GetIcon() => null;

        protected override bool IsUnlocked() => true;

        protected override void OnClick() => callback.Invoke(this);

        protected override int GetUnlockLevel() => 0;
    }
}
