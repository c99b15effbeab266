/*
 * Tracks pending payments created by payment effects, each holding a good to deliver and a due
 * date some seasons ahead. A season change, received one second late, settles every due payment:
 * auto-payable ones that main storage can cover are paid, and the rest are removed and their
 * penalty effect applied. A slow update every 0.1 seconds pays instant auto-payments as soon as
 * goods are available. Every addition, payment and penalty raises OnPaymentsChanged.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.Effects.Payment;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services
{
    /// <summary>
    /// Manages payments
    /// </summary>
    public class PaymentsService : GameService, IService, IPaymentsService
    {
        public Subject<Unit> OnPaymentsChanged { get; } = new Subject<Unit>();


        List<PaymentState> States => Serviceable.StateService.Effects.payments;


        protected override UniTask OnLoading()
        {
            SetUpSlowUpdate(SelfUpdate, 0.1f, true);
            AddServicesLoadingCallback(PrepareForSeason);

            return base.OnLoading();
        }

        void PrepareForSeason()
        {
            Serviceable.CalendarService
                       .OnSeasonChanged
                       .Delay(1f)
                       .Subscribe(OnSeasonChanged)
                       .AddTo(DestroyToken);
            // Runs the check once for the current season, so payments already due on load are
            // settled.
            OnSeasonChanged(Serviceable.CalendarService.Season);
        }

        public void AddPayment(PaymentEffectModel model, EffectContextType contextType, string contextModel, int contextId)
        {
            CreateNewPayment(model, contextType, contextModel, contextId);
            Serviceable.StatsService.PaymentAdded(model);
        }

        void CreateNewPayment(PaymentEffectModel model, EffectContextType contextType, string contextModel, int contextId)
        {
            States.Add(CreateNewState(model, contextType, contextModel, contextId));
            DispatchChangeEvent();
        }

        /// <summary>
        /// The amount is the effect's payment count times the cost per payment, and the
        /// auto-payment mode starts from the player's default preference.
        /// </summary>
        PaymentState CreateNewState(PaymentEffectModel model, EffectContextType contextType, string contextModel, int contextId)
        {
            return new PaymentState
            {
                model = model.Name,
                penaltyModel = model.penalty.Name,
                payment = new Good(model.costPerPayment.Name, CalculatePaymentAmountFor(model)),
                autoPaymentType = (AutoPaymentType)Serviceable.ClientPrefsService.DefaultAutoPayment.Value,
                contextModel = contextModel,
                contextType = contextType,
                contextId = contextId,
                dueDate = CalculateDueDateFor(model)
            };
        }

        /// <summary>
        /// Callers check CanPay first, and the assertion only runs in assertion debug mode.
        /// Removing the state shortens States, so loops that call this step their index back.
        /// </summary>
        public void Pay(PaymentState state)
        {
            if (DebugModes.Assertions)
                UnityEngine.Assertions.Assert.IsTrue(CanPay(state), $"Can't pay {state.payment} due {state.dueDate}");

            Log.Info($"[Pay] {state.payment} due {state.dueDate} was  paid on time");
            RemoveGoods(state);
            ClearState(state);
            DispatchChangeEvent();
        }

        /// <summary>
        /// The state leaves the list before the penalty effect is applied.
        /// </summary>
        void Penalize(PaymentState state)
        {
            Log.Info($"[Pay] {state.payment} due {state.dueDate} was not paid on time and {state.penaltyModel} will be applied");
            ClearState(state);
            ApplyPenalty(state);
            DispatchChangeEvent();
        }

        /// <summary>
        /// Penalties shown as perks are applied as effects; the others are consumed without
        /// becoming perks.
        /// </summary>
        void ApplyPenalty(PaymentState state)
        {
            if (GetModel(state).showEffectAsPerk)
            {
                Serviceable.Settings.GetEffect(state.penaltyModel)
                        .Apply(state.contextType, state.contextModel, state.contextId);
            }
            else
            {
                Serviceable.Settings.GetEffect(state.penaltyModel)
                        .ConsumeAsNonPerk(state.contextType, state.contextModel, state.contextId);
            }
        }

        void RemoveGoods(PaymentState state) => Serviceable.StorageService.Remove(state.payment,
                                                                                  GetOperationModel(state),
                                                                                  state.contextId,
                                                                                  GetOperationType(state));

        string GetOperationModel(PaymentState state) => Serviceable.Settings.GetEffect(state.model)
                                                                    .GetOperationModel(state.contextType, state.contextModel);

        StorageOperationType GetOperationType(PaymentState state) => Serviceable.Settings.GetEffect(state.model)
                                                                                 .ContextToOperationType(state.contextType);

        void ClearState(PaymentState state) => States.Remove(state);

        public bool CanPay(PaymentState state) => Serviceable.StorageService.Main.IsAvailable(state.payment);

        public PaymentEffectModel GetModel(PaymentState state) => Serviceable.Settings.GetEffect(state.model) as PaymentEffectModel;

        /// <summary>
        /// Example: CalculateAmountToPay returning 3 with a costPerPayment amount of 5 gives 15
        /// goods.
        /// </summary>
        int CalculatePaymentAmountFor(PaymentEffectModel model) => model.payment.CalculateAmountToPay() * model.costPerPayment.amount;

        /// <summary>
        /// Starts at the current year and season and adds seasonsToPay + 1 seasons, so seasonsToPay
        /// 1 makes the payment due two seasons later.
        /// </summary>
        GameDate CalculateDueDateFor(PaymentEffectModel model)
        {
            var date = new GameDate(Serviceable.CalendarService.Year, Serviceable.CalendarService.Season);

            for (int i = 0; i < model.seasonsToPay + 1; i++)
            {
                date.AddSeason();
            }

            return date;
        }

        /// <summary>
        /// A payment is due once the calendar reaches or passes its due date.
        /// </summary>
        bool IsDue(PaymentState state) => Serviceable.CalendarService.GameDate >= state.dueDate;

        void DispatchChangeEvent()
        {
            OnPaymentsChanged.OnNext();
        }

        /// <summary>
        /// Pay and Penalize both remove the current state, so i-- keeps the loop on the element
        /// that moved into this slot. Payments with auto-payment Off are penalized when due, even
        /// if the goods are in storage.
        /// </summary>
        void OnSeasonChanged(Season season)
        {
            for (int i = 0; i < States.Count; i++)
            {
                if (IsDue(States[i]))
                {
                    if (States[i].autoPaymentType != AutoPaymentType.Off && CanPay(States[i]))
                    {
                        Pay(States[i--]);
                    }
                    else
                    {
                        Penalize(States[i--]);
                    }
                }
            }
        }

        /// <summary>
        /// Only Instant payments are paid here, and only while storage covers them, with the same
        /// i-- step after each removal.
        /// </summary>
        void SelfUpdate()
        {
            for (int i = 0; i < States.Count; i++)
            {
                if (States[i].autoPaymentType == AutoPaymentType.Instant && CanPay(States[i]))
                {
                    Pay(States[i--]);
                }
            }
        }
    }
}
