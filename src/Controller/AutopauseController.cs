/*
 * Pauses the game, and optionally posts a news alert, when chosen game events happen, and each
 * event has its own client preference that must be on. Once the game is ready it subscribes to
 * season changes, glade reveals, newcomer arrivals and trader arrivals. Trader departures have no
 * warning event, so each frame it polls the main and extra trader visits for one about to leave.
 * Every trigger goes through Pause. The only state is pausedDepartures, which makes each departing
 * visit pause once, and the trader departure and removal events clear its entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.MapObjects;
using Rendania.Services;
using Rendania.Services.Monitors;
using Rendania.View.HUD;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UniRx;
using UnityEngine.Rendering.Universal;

namespace Rendania.Controller
{
    public class AutopauseController : GameMB
    {
        /// <summary>
        /// Visits that have already caused a departure pause. Without this list, the per-frame poll
        /// would pause again on every frame of a visit's last two seconds.
        /// </summary>
        private List<TraderVisitState> pausedDepartures = new List<TraderVisitState>();
        
        private void Start() 
        {
            CallWhenGameReady(PrepareForEvents);
        }

        private void PrepareForEvents() 
        {
            GameMB
                .CalendarService
                .OnSeasonChanged
                .Subscribe(OnSeasonChanged)
                .AddTo(this);
            GameMB
                .GladesService
                .OnGladeRevealed
                .Subscribe(OnGladeRevealed)
                .AddTo(this);
            GameMB
                .NewcomersService
                .OnNewcomersArrival
                .Subscribe(_ => OnNewcomersArrival())
                .AddTo(this);
            GameMB
                .TradeService
                .OnTraderArrived
                .Subscribe(_ => OnTraderArrived())
                .AddTo(this);
            // A departed visit and a removed extra trader both leave this list, so entries do not
            // pile up for visits that are over.
            GameMB
                .TradeService
                .OnTraderDepartured
                .Subscribe(RemovePausedDeparture)
                .AddTo(this);
            GameMB
                .TradeService
                .OnExtraTraderRemoved
                .Subscribe(RemovePausedDeparture)
                .AddTo(this);

            // Polled because nothing signals that a trader is about to leave. It feeds only
            // UpdateTradeDepartures.
            RXService
                .EveryUpdate()
                .Subscribe(_ => SelfUpdate())
                .AddTo(this);
        }

        private void OnGladeRevealed(GladeState glade)
        {
            // The checks run from most to least dangerous and each one returns, so a glade causes
            // at most one pause, with the most specific message whose preference is on.
            if (glade.dangerLevel == DangerLevel.Forbidden && ClientPrefsService.ForbiddenGladeAutopause.Value)
            {
                Pause(Texts.AutopauseNews.ForbiddenGladeNews);
                return;
            }
            
            if (glade.dangerLevel == DangerLevel.Dangerous && ClientPrefsService.DangerousGladeAutopause.Value)
            {
                Pause(Texts.AutopauseNews.DangerousGladeNews);
                return;
            }

            // "Below Forbidden" includes Dangerous. So a dangerous glade with the dangerous
            // preference off and the regular one on still pauses here, with the generic message.
            if (glade.dangerLevel < DangerLevel.Forbidden && ClientPrefsService.RegularGladeAutopause.Value)
            {
                Pause(Texts.AutopauseNews.AnyGladeNews);
                return;
            }
        }

        private void OnSeasonChanged(Season season)
        {
            if (season == Season.Drizzle && ClientPrefsService.DrizzleAutopause.Value)
            {
                Pause(Texts.AutopauseNews.DrizzleStartNews);
                return;
            }
            
            if (season == Season.Clearance && ClientPrefsService.ClearanceAutopause.Value)
            {
                Pause(Texts.AutopauseNews.ClearanceStartNews);
                return;
            }
            
            if (season == Season.Storm && ClientPrefsService.StormAutopause.Value)
            {
                Pause(Texts.AutopauseNews.StormStartNews);
                return;
            }
        }

        private void OnNewcomersArrival()
        {
            if (ClientPrefsService.NewcomersAutopause.Value)
                Pause(Texts.AutopauseNews.NewcomersNews);
        }

        private void OnTraderArrived()
        {
            if (ClientPrefsService.TraderArrivalAutopause.Value)
                Pause(Texts.AutopauseNews.TraderArrivalNews);
        }

        private void SelfUpdate() 
        {
            UpdateTradeDepartures();
        }

        private void UpdateTradeDepartures() 
        {
            // One preference covers the main visit and all extra visits.
            if (!ClientPrefsService.TraderDepartureAutopause.Value)
                return;
            
            // The main visit may be null, and CheckForDeparturePause ignores it then.
            CheckForDeparturePause(TradeService.GetCurrentMainVisit());
            
            foreach (var visit in StateService.Trade.extraVisits)
            {
                CheckForDeparturePause(visit);
            }
        }

        private void CheckForDeparturePause(TraderVisitState visit) 
        {
            if (visit == null)
                return;
            
            // Skips visits that have not arrived: an arrivalTime of zero or less, or one later
            // than the current GameTime.
            if (visit.arrivalTime <= 0 || visit.arrivalTime > GameTime)
                return;

            // Fires only in the last two seconds of a stay. For example, 1.5 seconds left
            // continues, and exactly 2.0 returns.
            if (TradeService.GetStayingTimeLeft(visit) >= 2f)
                return;

            if (pausedDepartures.Contains(visit))
                return;

            pausedDepartures.Add(visit);
            Pause(Texts.AutopauseNews.TraderDepartureNews);
        }

        private void RemovePausedDeparture(TraderVisitState visit) 
        {
            pausedDepartures.Remove(visit);
        }

        /// <summary>
        /// The news alert depends on AlertsAutopause, but the pause happens either way. The
        /// IsPaused check avoids a second Pause call when time is already stopped.
        /// </summary>
        private void Pause(string newsKey) 
        {
            if (ClientPrefsService.AlertsAutopause.Value)
                ShowNews(newsKey);

            if (!TimeScaleService.IsPaused())
                TimeScaleService.Pause();
        }

        private void ShowNews(string newsKey)
        {
            // The event's key is localized first, then placed into the localized NewsPrefix text,
            // and published at Info severity.
            NewsService.PublishNews(
                GetText(Texts.AutopauseNews.NewsPrefix, GetText(newsKey)),
                AlertSeverity.Info);
        }
    }
}
