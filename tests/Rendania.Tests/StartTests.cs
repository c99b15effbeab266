/*
 * Checks startup: the order in which services load, read from console log lines; lookup of
 * command-line arguments; and texts loaded from a language file and a local override. The text
 * test also walks every model list in Settings by reflection, together with storage operation
 * labels, trade town names, shortcut labels and keys found in resource JSON files. Each text these
 * produce must resolve rather than show as a missing-key marker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Services;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

namespace Rendania.Tests
{
    public class StartTests
    {
        // J1
        [Fact]
        public void BootLoadsServicesInDependencyOrderAndStartsTheGame()
        {
            var log = new StringWriter();
            var console = Console.Out;
            // Console output is captured during the start because the loading order is visible
            // only in log lines.
            Console.SetOut( log );
            try
            {
                TestHost.Start();
            }
            finally
            {
                Console.SetOut( console );
            }

            var lines = log.ToString().Split( '\n' ).Select( l => l.Trim() ).ToList();
            // IndexOf gives -1 for a line that was never logged.
            int At( string line ) => lines.IndexOf( line );
            Assert.True( At( "[Loading] ClientPrefsService" ) < At( "[Loading] TextsService" ) );
            Assert.True( At( "[Loading] App Services loading completed!" ) < At( "[Loading] MetaStateService" ) );
            Assert.True( At( "[Loading] Meta Services loading completed!" ) < At( "[Scene] Loading Game" ) );
            Assert.True( At( "[Loading] TooltipsService" ) < At( "[Game] Game started" ) );
            Assert.True( Serviceable.TextsService.Loaded );
            Assert.True( Serviceable.MetaStateService.Loaded );
            Assert.True( Serviceable.TooltipsService.Loaded );
        }

        // J2
        [Fact]
        public void ArgumentIsFoundByKey()
        {
            TestHost.Start();
            var args = (CommandLineArgsService)Serviceable.Services.CommandLineArgsService;

            // The test host runs with "--role client": a bare flag comes back as it is.
            Assert.Equal( "--role", args.GetArg( "role" ) );
            Assert.True( args.HasKey( "client" ) );
            // An absent key gives null from GetArg and false from HasKey.
            Assert.Null( args.GetArg( "no-such-key" ) );
            Assert.False( args.HasKey( "no-such-key" ) );
        }

        // J3
        [Fact]
        public void TextsComeFromTheLanguageFileAndTheLocalOverride()
        {
            var folder = Directory.CreateTempSubdirectory( "rendania" ).FullName;
            Directory.CreateDirectory( Path.Combine( folder, "Data", "Texts" ) );
            // Local_Only exists only in this folder's en.json, so finding it shows that the local
            // file is read.
            File.WriteAllText( Path.Combine( folder, "Data", "Texts", "en.json" ), "{ \"Menu_Play\": \"Start\", \"Local_Only\": \"Here\" }" );
            TestHost.Start( folder );

            Assert.Equal( "Start", TextsGatekeeper.GetText( "Menu_Play" ) );
            Assert.Equal( "Here", TextsGatekeeper.GetText( "Local_Only" ) );
            // A missing key comes back wrapped in > and <, which is why the HUD texts must contain
            // no '<'.
            Assert.Equal( ">No_Such_Key<", TextsGatekeeper.GetText( "No_Such_Key" ) );
            EngineLoop.Run( 2 );
            var hud = GameController.Instance.HUD.GetComponentsInChildren<TMP_Text>().Select( t => t.text ).Where( t => t != "" ).ToList();
            Assert.Contains( "Fertile soil", hud );
            Assert.DoesNotContain( hud, t => t.Contains( '<' ) );
            Assert.Equal( "+5%", Serviceable.TextsService.GetPercentage( 5, true ) );
            Assert.Equal( "en-US", System.Globalization.CultureInfo.CurrentCulture.Name );

            // The names and descriptions of the shipped models, the storage log's entries, the trade towns and the
            // shortcut labels are all texts of en.json, as the views show them
            var settings = Serviceable.Settings;
            // NonPublic is included so that non-public lists in Settings are walked too.
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Builds pairs of source name and shown text. For each SO in the Settings lists it
            // takes the DisplayName and Description string properties and the LocaText fields with
            // the listed names.
            var shown = typeof(Settings).GetFields( flags ).Select( f => f.GetValue( settings ) ).OfType<IEnumerable<SO>>().SelectMany( m => m )
                .SelectMany( m => m.GetType().GetProperties().Where( p => p.Name is "DisplayName" or "Description" && p.PropertyType == typeof(string) )
                    .Select( p => ( m.Name, p.GetValue( m ) as string ) )
                    .Concat( m.GetType().GetFields( flags ).Where( f => f.FieldType == typeof(LocaText) && f.Name is "displayName" or "description" or "label" or "resilienceLabel" )
                        .Select( f => ( m.Name, ( f.GetValue( m ) as LocaText )?.Text ) ) ) )
                .Concat( typeof(StorageOperationsConfig).GetFields().Where( f => f.FieldType == typeof(LocaText) )
                    .Select( f => ( f.Name, ( (LocaText)f.GetValue( settings.storageOperationsConfig ) ).Text ) ) )
                .Concat( settings.biomes.SelectMany( b => b.trade.tradeTowns ).Where( t => t.hasStaticName ).Select( t => ( t.townName, TextsGatekeeper.GetText( t.townName ) ) ) )
                .Concat( typeof(InputConfig.GameActions).GetProperties().Select( p => (InputAction)p.GetValue( Serviceable.InputConfig ) )
                    .Select( a => ( a.name, ( (InputService)Serviceable.InputService ).GetShortcutLabel( a ) ) ) )
                .Concat( Directory.GetFiles( Resources.Folder, "*.json", SearchOption.AllDirectories )
                    .SelectMany( f => Regex.Matches( File.ReadAllText( f ), "\"key\": \"(\\w+)\"" ) )
                    .Select( m => ( m.Groups[1].Value, TextsGatekeeper.GetText( m.Groups[1].Value ) ) ) );
            // A text fails if it is null, shows as >Missing key<, or shows as a raw key such as
            // >Menu_Play<; the assertion lists the names of the failing sources.
            Assert.Empty( shown.Where( t => t.Item2 == null || Regex.IsMatch( t.Item2, ">(Missing key|[A-Za-z0-9]+_\\w+)<" ) ).Select( t => t.Item1 ) );

            // With pronouns enabled and hand type 1, the {P:he/she} token must resolve to its
            // second form.
            Serviceable.TextsService.GetLanguage( "en" ).hasPronouns = true;
            Serviceable.MetaStateService.Narration.handType = 1;
            Assert.Equal( "she went", Serviceable.TextsService.GetTextWithPronouns( "{P:he/she} went" ) );
        }
    }
}
