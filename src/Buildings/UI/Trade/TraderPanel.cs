/*
 * Fills the trader preview and the goods slots from a trader visit, hiding the preview when the
 * visit is null. Slots are reused by index across calls, and those past the last good are hidden.
 * Start publishes the panel as a static instance, so other code reaches it through Instance and
 * calls Show with the current visit.
 */
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.View.HUD;
using Rendania.View.UI;
using Rendania.View.UI.Wiki;
using UnityEngine;

namespace Rendania.Buildings.UI.Trade
{
    /// <summary>
    /// Preview panel of the trader visiting the settlement: who it is and the goods it brought; empty while
    /// no trader is there.
    /// </summary>
    public class TraderPanel : PreviewPanel
    {
        /// <summary>
        /// Set only in Start, so it stays null until this panel's Start has run.
        /// </summary>
        public static TraderPanel Instance;

        [SerializeField] private WikiTraderPreview traderPreview;
        [SerializeField] private List<GoodSlot> goodsSlots;

        protected override void Start()
        {
            base.Start();
            Instance = this;
        }

        public void Show( TraderVisitState visit )
        {
            SetUp();
            traderPreview.SetActive( visit != null );
            if ( visit != null )
                traderPreview.Show( Settings.GetTrader( visit.trader ) );

            var i = 0;
            // A null visit falls back to an empty array, so no slot is filled and i stays 0.
            foreach ( var good in visit?.goods ?? new Good[0] )
                goodsSlots.GetOrCreate( i++ ).SetUp( good );
            // Hides the slots from index i on, which clears leftovers from an earlier visit that
            // had more goods.
            goodsSlots.HideRest( i );
        }

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureComponent( traderPreview, out traderPreview, "Content/Trader" );
            this.EnsureArray( goodsSlots, out goodsSlots, "Content/Goods" );
        }
    }
}
