/*
 * Root of a game's save, with one object per area. Each object is created by its initializer, so a
 * new game has no null section, and a save that lacks a section keeps the fresh default.
 */
using System;
using System.Collections.Generic;
using Rendania.Model.Effects;
using Rendania.Model.Orders;

namespace Rendania.Model.State
{
    // Everything of the game in progress, saved by StateService
    [Serializable]
    public class GameState
    {
        /// <summary>
        /// An int counter saved with the game; the other ids here, such as building ids and the
        /// order and registered keys, are ints too.
        /// </summary>
        public int lastId;
        public EngineState engine = new EngineState();
        public CalendarState calendar = new CalendarState();
        public ConditionsState conditions = new ConditionsState();
        public GameplayState gameplay = new GameplayState();
        public BuildingsState buildings = new BuildingsState();
        public GameWorldState world = new GameWorldState();
        public ActorsState actors = new ActorsState();
        public MapState map = new MapState();
        public EffectsState effects = new EffectsState();
        public GameHookedEffectsState hookedEffects = new GameHookedEffectsState();
        public AltarChargesState altar = new AltarChargesState();
        public TradeState trade = new TradeState();
        public Dictionary<int, OrderState> orders = new Dictionary<int, OrderState>();
        public PrefsState prefs = new PrefsState();
        public TrendsState trends = new TrendsState();
        public GameStats stats = new GameStats();
        public GameObjectivesState gameObjectives = new GameObjectivesState();
        /// <summary>
        /// Maps int ids to any object that implements IIdentifiable, so one table holds objects of
        /// different classes.
        /// </summary>
        public Dictionary<int, IIdentifiable> registered = new Dictionary<int, IIdentifiable>();
    }
}
