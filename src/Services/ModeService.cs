/*
 * Tracks four interaction modes as reactive flags that other code can observe. Switching a mode
 * records its old value, turns every other mode off, then sets it to the opposite, so at most one
 * flag stays true.
 */
using UniRx;

namespace Rendania.Services
{
    public interface IModeService : IService
    {
        ReactiveProperty<bool> FireMode { get; }
        ReactiveProperty<bool> BuildingDestructionMode { get; }
        ReactiveProperty<bool> BuildingMovingMode { get; }
        ReactiveProperty<bool> HarvestMode { get; }

        void FireButtonClicked();
        void BuildingDestructionButtonClicked();
        void HarvestButtonClicked();
        void BuildingPanelShown();
    }

    // The game's interaction modes; one is on at a time, a button turns its mode on or off
    public class ModeService : GameService, IModeService
    {
        public ReactiveProperty<bool> FireMode { get; } = new ReactiveProperty<bool>( false );
        public ReactiveProperty<bool> BuildingDestructionMode { get; } = new ReactiveProperty<bool>( false );
        /// <summary>
        /// No button here switches moving mode; this class only turns it off.
        /// </summary>
        public ReactiveProperty<bool> BuildingMovingMode { get; } = new ReactiveProperty<bool>( false );
        public ReactiveProperty<bool> HarvestMode { get; } = new ReactiveProperty<bool>( false );

        public void FireButtonClicked() => Switch( FireMode );

        public void BuildingDestructionButtonClicked() => Switch( BuildingDestructionMode );

        public void HarvestButtonClicked() => Switch( HarvestMode );

        /// <summary>
        /// A building panel takes the player out of any mode.
        /// </summary>
        public void BuildingPanelShown() => EndModes( null );

        void Switch( ReactiveProperty<bool> mode )
        {
            // E.g. with fire on, a fire click leaves every mode off; with harvest on, a fire click
            // ends harvest and turns fire on.
            var turnOn = !mode.Value;
            EndModes( mode );
            mode.Value = turnOn;
        }

        void EndModes( ReactiveProperty<bool> except )
        {
            // A null except ends all four modes.
            foreach ( var mode in new[] { FireMode, BuildingDestructionMode, BuildingMovingMode, HarvestMode } )
                if ( mode != except )
                    mode.Value = false;
        }
    }
}
