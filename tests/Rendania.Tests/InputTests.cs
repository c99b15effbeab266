/*
 * Feeds simulated key, mouse and scroll input through EngineLoop and checks what InputService
 * reports. An action switches destruction mode and its cursor texture on. A press, move and
 * release counts as a drag rather than a click. The right button cancels only while no cancel lock
 * is held. The test also checks the scroll delta and the Pause label, and finally takes and
 * releases an input lock around the removal action.
 */
using Rendania.Services;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class InputTests
    {
        [Fact]
        public void ActionsMouseScrollCancelLabelsLocksAndCursor() // J4
        {
            TestHost.Start();
            // Held as the concrete InputService for the world-mouse, lock and scroll calls below.
            var input = (InputService)Serviceable.InputService;

            Assert.True( EngineLoop.PressAction( "RemovalButton" ) );
            EngineLoop.Run( 2 );
            Assert.True( Serviceable.ModeService.BuildingDestructionMode.Value );
            Assert.Equal( "destructionTexture", EngineLoop.CursorTexture.name );

            // Holds the left button, moves 50 pixels and releases: that press must read as a drag
            // and a mouse-up but never as a click.
            EngineLoop.Hold( "leftButton" );
            EngineLoop.Step();
            Assert.True( input.IsWorldMouseDown( 0 ) );
            EngineLoop.MoveMouse( new Vector2( 50f, 0f ) );
            EngineLoop.Step();
            Assert.True( input.IsWorldDragging( 0 ) );
            EngineLoop.Release( "leftButton" );
            EngineLoop.Step();
            Assert.True( input.IsWorldMouseUp( 0 ) );
            Assert.False( input.IsWorldClicked( 0 ) );

            EngineLoop.Press( "rightButton" );
            EngineLoop.Run( 2 );
            Assert.True( input.WasCanceled() );
            // With a cancel lock owned by this test, the same right-button press must no longer
            // count as a cancel.
            input.LockCancel( this );
            EngineLoop.Press( "rightButton" );
            EngineLoop.Run( 2 );
            Assert.False( input.WasCanceled() );

            EngineLoop.Scroll( 2f );
            EngineLoop.Step();
            Assert.Equal( 2f, input.GetMouseScrollDelta() );

            Assert.Equal( "[SPACE]", input.GetControlDisplayString( Serviceable.InputConfig.Pause ) );
            // Destruction mode must still be on after the removal action is pressed while this
            // input lock is held; after the lock is released, another press must restore the
            // default cursor.
            input.LockInput( this );
            Assert.True( EngineLoop.PressAction( "RemovalButton" ) );
            EngineLoop.Run( 2 );
            Assert.True( Serviceable.ModeService.BuildingDestructionMode.Value );
            input.ReleaseInput( this );
            Assert.True( EngineLoop.PressAction( "RemovalButton" ) );
            EngineLoop.Run( 2 );
            Assert.Equal( "defaultTexture", EngineLoop.CursorTexture.name );
        }
    }
}
