/*
 * Lists the trade towns, their open offers and the routes under way as one stack of action rows,
 * each with a button that calls the trade routes service. Blackboard requests open and close it.
 * Accepting, collecting, extending and a slow periodic update rebuild the list, and the rebuild
 * does nothing while the popup is hidden. Closing is reported back on the blackboard.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.State;
using Rendania.View.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// The trade routes: each town with its standing, an offer more bought from it for amber and its offers to
    /// accept, then the routes under way, collected once they are back
    /// </summary>
    public class TradeRoutesPopup : Popup
    {
        [SerializeField] Button closeButton;
        [SerializeField] List<ActionSlot> slots;

        protected override void Start()
        {
            base.Start();
            closeButton.AddCallback(Hide);
            GameBlackboardService.TradeRoutesPopupRequested.Subscribe(_ => Show()).AddTo(this);
            GameBlackboardService.TradeRoutesPopupCloseRequested.Subscribe(_ => Hide()).AddTo(this);
            TradeRoutesService.OnOfferAccepted.Subscribe(_ => Refresh()).AddTo(this);
            TradeRoutesService.OnRouteCollected.Subscribe(_ => Refresh()).AddTo(this);
            TradeRoutesService.OnOfferExtended.Subscribe(_ => Refresh()).AddTo(this);
            // The slow update keeps progress percentages and button states current while open;
            // Refresh returns at once when hidden.
            SetUpSlowUpdate(Refresh);
        }

        void Show()
        {
            // A repeated request only refreshes, without replaying the show sound or registering
            // the popup as opened again.
            if (!IsShown())
                AnimateShow();
            Refresh();
        }

        public override void Hide()
        {
            base.Hide();
            // Runs for the close button and for the close request alike, after the base has hidden
            // the content.
            GameBlackboardService.TradeRoutesPopupClosed.OnNext(Unit.Default);
        }

        void Refresh()
        {
            if (!IsShown())
                return;

            // One running index covers towns, offers and routes: two towns with one open offer
            // each plus one route fill slots 0 to 4, then HideRest(5) hides the rest.
            var i = 0;
            foreach (var town in StateService.Trade.tradeTowns)
            {
                var price = TradeRoutesService.GetOfferExtendingPrice(town).ToIconNameString(Settings);
                slots.GetOrCreate(i++).SetUp(GetTownText(town), GetText("GameUI_TradeRoutes_Extend", price), TradeRoutesService.CanExtendOffer(town), () => ExtendOffer(town));
                // Accepted offers are skipped, so only open offers get an Accept row.
                foreach (var offer in town.offers.Where(o => !o.accpeted))
                    slots.GetOrCreate(i++).SetUp(GetOfferText(offer), GetText("GameUI_TradeRoutes_Accept"), TradeRoutesService.CanAccept(offer), () => Accept(offer));
            }
            foreach (var route in StateService.Trade.routes)
                slots.GetOrCreate(i++).SetUp(GetRouteText(route), GetText("GameUI_TradeRoutes_Collect"), TradeRoutesService.CanCollect(route), () => Collect(route));
            slots.HideRest(i);
        }

        /// <summary>
        /// The service's rules decide at the click too, as the goods may have gone since the list was shown.
        /// </summary>
        void ExtendOffer(TradeTownState town)
        {
            if (TradeRoutesService.CanExtendOffer(town))
                TradeRoutesService.ExtendOffer(town);
        }

        void Accept(TownOfferState offer)
        {
            if (TradeRoutesService.CanAccept(offer))
                TradeRoutesService.AcceptOffer(offer);
        }

        void Collect(RouteState route)
        {
            if (TradeRoutesService.CanCollect(route))
                TradeRoutesService.Collect(route);
        }

        string GetTownText(TradeTownState town) =>
            GetName(town.townName, town.hasStaticName) + " - " + TradeRoutesService.GetStandingLabelFor(town) +
            (town.isMaxStanding ? "" : $" {town.currentStandingValue}/{town.valueForLevelUp}");

        string GetOfferText(TownOfferState offer) =>
            GetText("GameUI_TradeRoutes_Offer", TradeRoutesService.GetFullGood(offer).ToIconNameString(Settings),
                TradeRoutesService.GetFullPrice(offer).ToIconNameString(Settings), TradeRoutesService.GetFullFuel(offer).ToIconNameString(Settings),
                RichTextService.GetMinSecTimer(TradeRoutesService.GetFullTravelTime(offer)));

        string GetRouteText(RouteState route) =>
            GetName(route.townName, route.hasStaticName) + ": " + route.good.ToIconNameString(Settings) + " " + Mathf.FloorToInt(route.progress * 100f) + "%";

        /// <summary>
        /// Static names are localisation keys; other names are shown as stored.
        /// </summary>
        static string GetName(string townName, bool isStatic) => isStatic ? GetText(townName) : townName;

        protected override GameObject GetMainParent() => content.gameObject;

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureComponent(closeButton, out closeButton, "Content/HideButton");
            this.EnsureArray(slots, out slots, "Content/Routes");
        }
    }
}
