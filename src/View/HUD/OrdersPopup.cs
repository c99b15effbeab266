/*
 * Lists the started orders, sorted by id, as text rows. The list refreshes on open, on each order
 * start or completion, and on a slow timer, but only while the popup is shown. An order waiting
 * for a pick gets one row per option, each with a Pick button. Any other order gets one row with
 * its objectives and its time left or result. Opening and closing are raised back on the game
 * blackboard.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.Orders;
using Rendania.View.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// The orders started in the game: one offered with its options to pick from, one picked or started by a
    /// building with its objectives, the time left of a timed one, and whether it is done or failed
    /// </summary>
    public class OrdersPopup : Popup
    {
        [SerializeField] Button closeButton;
        [SerializeField] List<ActionSlot> slots;

        protected override void Start()
        {
            base.Start();
            closeButton.AddCallback(Hide);
            GameBlackboardService.OrdersPopupRequested.Subscribe(_ => Show()).AddTo(this);
            GameBlackboardService.OrdersPopupCloseRequested.Subscribe(_ => Hide()).AddTo(this);
            OrdersService.OnOrderStarted.Subscribe(_ => Refresh()).AddTo(this);
            OrdersService.OnOrderCompleted.Subscribe(_ => Refresh()).AddTo(this);
            SetUpSlowUpdate(Refresh);
        }

        void Show()
        {
            // A request while already open only refreshes and does not replay the show animation.
            if (!IsShown())
                AnimateShow();
            Refresh();
            GameBlackboardService.OrdersPopupOpened.OnNext(Unit.Default);
        }

        public override void Hide()
        {
            base.Hide();
            GameBlackboardService.OrdersPopupClosed.OnNext(Unit.Default);
        }

        void Refresh()
        {
            // While hidden, the timer and order events cost nothing; Show refreshes after opening.
            if (!IsShown())
                return;

            var i = 0;
            foreach (var order in OrdersService.Orders.Values.Where(o => o.started).OrderBy(o => o.id))
            {
                MarkAsSeen(order);
                // Example: the first order is unpicked with three options and the second is
                // picked, so rows 0 to 2 hold the options, row 3 holds the second order, and the
                // rows from 4 on are hidden.
                if (order.picked || order.picks == null)
                    slots.GetOrCreate(i++).SetUp(GetOrderText(order));
                else
                    foreach (var pick in order.picks)
                        slots.GetOrCreate(i++).SetUp(GetOptionText(order, pick), GetText("GameUI_Orders_Pick"), true, () => Pick(order, pick));
            }
            slots.HideRest(i);
        }

        /// <summary>
        /// An order shown for the first time is seen, and so are its options.
        /// </summary>
        static void MarkAsSeen(OrderState order)
        {
            // Seen is set only once, so firstSeenTime keeps the game time of the first refresh
            // that listed the order; null picks count as none.
            if (order.seen)
                return;

            order.seen = true;
            foreach (var pick in order.picks ?? new List<OrderPickState>())
                pick.firstSeenTime = GameTime;
        }

        void Pick(OrderState order, OrderPickState pick)
        {
            // Refreshes at once so the change shows without waiting for the timer.
            OrdersService.Pick(order, pick);
            Refresh();
        }

        string GetOptionText(OrderState order, OrderPickState pick)
        {
            var model = Settings.GetOrder(pick.model);
            // Lists the descriptions of the logics in the set that the option chose.
            return model.displayName.Text + ": " + string.Join(", ", model.logicsSets[pick.setIndex].logics.Select(l => l.Description)) + GetTimeText(order);
        }

        string GetOrderText(OrderState order)
        {
            var text = Settings.GetOrder(order.model).displayName.Text;
            if (order.objectives != null)
                text += ": " + string.Join(", ", OrdersService.GetLogics(order).Select((l, i) => l.GetObjectiveText(order.objectives[i])));
            if (order.completed)
                return text + " - " + GetText(order.isFailed ? "GameUI_Orders_Failed" : "GameUI_Orders_Done");
            return text + GetTimeText(order);
        }

        /// <summary>
        /// Only failable orders get a timer, built from timeLeft as minutes and seconds.
        /// </summary>
        string GetTimeText(OrderState order) => order.shouldBeFailable ? " " + RichTextService.GetMinSecTimer(order.timeLeft) : "";

        protected override GameObject GetMainParent() => content.gameObject;

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureComponent(closeButton, out closeButton, "Content/HideButton");
            this.EnsureArray(slots, out slots, "Content/Orders");
        }
    }
}
