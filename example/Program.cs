// The host's part: plays the engine for the game. It creates the boot object with MainController, runs
// frames, turns each typed line into input and stops on "quit" or at the end of input. Lines:
//   key <name>        press a key for a frame (names as the input system has them: space, escape, a, f1 ...)
//   hold <name> [n]   hold a key down for n frames (150 if not given), e.g. hold escape to skip a cutscene
//   action <name>     press an input action of the game by its name (e.g. Pause)
//   click [<x> <y>]   move the mouse there and click the left button
//   scroll <delta>    turn the mouse wheel
//   wait <frames>     run frames
//   (empty)           run a second of frames
using System;
using System.Globalization;
using Rendania.Controller;
using UnityEngine;

const int FramesPerLine = 60;

new GameObject( "Main" ).AddComponent<MainController>();
EngineLoop.Run( FramesPerLine );

string line;
while ( ( line = Console.ReadLine() ) != null )
{
    var words = line.Trim().Split( ' ', StringSplitOptions.RemoveEmptyEntries );
    var command = words.Length > 0 ? words[ 0 ].ToLowerInvariant() : "";
    var frames = FramesPerLine;
    switch ( command )
    {
        case "quit":
            return;
        case "key" when words.Length > 1:
            EngineLoop.Press( words[ 1 ] );
            break;
        case "hold" when words.Length > 1:
            EngineLoop.Hold( words[ 1 ] );
            EngineLoop.Run( words.Length > 2 ? (int)Number( words[ 2 ] ) : 150 );
            EngineLoop.Release( words[ 1 ] );
            frames = 1;
            break;
        case "action" when words.Length > 1:
            if ( !EngineLoop.PressAction( words[ 1 ] ) )
                Console.WriteLine( $"No enabled action {words[ 1 ]}" );
            break;
        case "click":
            if ( words.Length > 2 )
                EngineLoop.MoveMouse( new Vector2( Number( words[ 1 ] ), Number( words[ 2 ] ) ) );
            EngineLoop.Press( "leftButton" );
            break;
        case "scroll" when words.Length > 1:
            EngineLoop.Scroll( Number( words[ 1 ] ) );
            break;
        case "wait" when words.Length > 1:
            frames = (int)Number( words[ 1 ] );
            break;
        case "":
            break;
        default:
            Console.WriteLine( $"Unknown input: {line}" );
            break;
    }
    EngineLoop.Run( frames );
}

static float Number( string text ) => float.Parse( text, CultureInfo.InvariantCulture );
