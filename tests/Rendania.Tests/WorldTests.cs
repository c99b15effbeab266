using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Model.Narration;
using Rendania.Narration.UI;
using Rendania.View.Cameras;
using Rendania.WorldMap;
using TMPro;
using UniRx;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class WorldTests
    {
        static void StartWorldMap()
        {
            TestHost.Start().LoadWorldMap().Forget();
            Assert.True( EngineLoop.RunUntil( () => WorldController.Instance != null && WorldController.Instance.Loaded, 60 ) );
            EngineLoop.Run( 2 );
        }

        static AudioSource Music => GameObject.Find( "SoundsManager" ).GetComponents<AudioSource>()[ 1 ];

        [Fact]
        public void TheWorldCameraMovesAndZoomsAndTheMusicFollowsTheMap() // J35, J37
        {
            StartWorldMap();
            var camera = Object.FindObjectOfType<WorldCameraController>().transform;
            var start = camera.position;
            EngineLoop.Hold( "d" );
            EngineLoop.Run( 30 );
            EngineLoop.Release( "d" );
            Assert.True( camera.position.x > start.x );

            // The scroll zooms the child camera; zooming in on a field brings it back to its first depth above the field
            var lens = WorldController.Instance.MainCamera.transform;
            EngineLoop.Scroll( 1f );
            EngineLoop.Run( 30 );
            Assert.InRange( lens.position.z, -13f, -8f );
            Assert.Equal( 0f, camera.position.z );
            var field = Serviceable.WorldMapService.FieldsMap.Values.Last().position;
            var zoom = Object.FindObjectOfType<WorldCameraController>().ZoomIn( field ).GetAwaiter();
            Assert.True( EngineLoop.RunUntil( () => zoom.IsCompleted, 60 ) );
            Assert.Equal( new Vector3( field.x, field.y, -14f ), lens.position );

            Assert.Equal( "WorldMusic", Music.clip.name );
            Assert.True( Music.isPlaying );
            Serviceable.WorldBlackboardService.OnCycleEndPhase.OnNext( CycleEndPhase.AnimationsSequenceStartd );
            Assert.False( Music.isPlaying );
            Serviceable.WorldBlackboardService.OnCycleEndPhase.OnNext( CycleEndPhase.CycleEnded );
            Assert.True( Music.isPlaying );
            Serviceable.WorldBlackboardService.OnCapitalFieldClicked.OnNext();
            Assert.Equal( "CapitalMusic1", Music.clip.name );

            // The ambience follows the game's speed, once however often the world music started
            var ambient = GameObject.Find( "SoundsManager" ).GetComponents<AudioSource>()[ 2 ];
            Serviceable.BlackboardService.GlobalTimeScale.Value = 2f;
            Assert.Equal( 2f, ambient.pitch );
        }

        // A game won by resolve leads through the credits to the map, which shows neither the locked banner nor a
        // branch; the hand picked, the home opens with the branch's choices
        static ChoiceSlot[] WinAndPickTheHand()
        {
            ResultTests.WinByResolve();
            EngineLoop.Click( GameObject.Find( "MenuButton" ) );
            Assert.True( EngineLoop.RunUntil( () => GameObject.Find( "Credits" ) != null, 10 ) );
            EngineLoop.Hold( "escape" );
            Assert.True( EngineLoop.RunUntil( () => WorldController.Instance != null && WorldController.Instance.Loaded, 600 ) );
            EngineLoop.Release( "escape" );
            EngineLoop.Run( 2 );
            Assert.True( Serviceable.PopupsService.AnyPopupActive() );
            Assert.Null( Object.FindObjectOfType<HomeDecoration>() );
            Assert.Null( Object.FindObjectOfType<BranchPanel>() );
            EngineLoop.Step();

            EngineLoop.Click( Object.FindObjectsOfType<GenderPickSlot>()[ 1 ].GetComponentInChildren<UnityEngine.UI.Button>().gameObject );
            Assert.Equal( NarrationHandType.Woman, Serviceable.MetaStateService.Narration.handType );
            Assert.False( Serviceable.PopupsService.AnyPopupActive() );
            Assert.Null( Object.FindObjectOfType<HomeDecoration>() );
            return Object.FindObjectsOfType<ChoiceSlot>();
        }

        [Fact]
        public void AWonGameLeadsToTheMapWhoseHomeBranchGrantsItsChoiceToTheNextGame() // J20, J36
        {
            TestHost.Start();
            Assert.False( Serviceable.TradeRoutesService.IsTradeRoutesContentFitting() );

            // The home opened with the branch: the paid choice waits for its price
            var choices = WinAndPickTheHand();
            Assert.Single( choices );
            EngineLoop.Step();
            EngineLoop.Click( choices[ 0 ].transform.Find( "Button" ).gameObject );
            Assert.Equal( 0.1f, Serviceable.MetaStateService.Perks.farmingBonusRate );
            // The home opens again with its unlocked decorations, and the branch taken is not offered again
            Serviceable.MetaStateService.Content.homeDecorations.Add( "Banner" );
            Serviceable.WorldBlackboardService.HomePopupRequested.OnNext();
            Assert.NotNull( Object.FindObjectOfType<HomeDecoration>() );
            Assert.Null( Object.FindObjectOfType<BranchPanel>() );

            TestHost.Start( TestHost.DataFolder );
            Assert.False( Serviceable.WasLoaded );
            Assert.True( Serviceable.TradeRoutesService.IsTradeRoutesContentFitting() );

            // A player with the price takes the paid choice: its lower penalty rate halves the rise as a villager leaves
            TestHost.Start();
            Serviceable.MetaEconomyService.Add( new MetaCurrency( "Tokens", 5 ) );
            choices = WinAndPickTheHand();
            Assert.Equal( 2, choices.Length );
            EngineLoop.Step();
            EngineLoop.Click( choices.Single( c => c.GetComponentInChildren<TMP_Text>().text == "Pay to agree" ).transform.Find( "Button" ).gameObject );
            Assert.Equal( 0, Serviceable.MetaEconomyService.GetAmount( "Tokens" ) );
            Assert.Equal( -0.5f, Serviceable.MetaStateService.Perks.reputationPenaltyBonusRate );

            TestHost.Start( TestHost.DataFolder );
            var human = Serviceable.Settings.GetRace( "Human" );
            Serviceable.VillagersService.SpawnNewVillager( human );
            Serviceable.VillagersService.SpawnNewVillager( human );
            Assert.True( EngineLoop.RunUntil( () => Serviceable.StateService.Stats.leftVillagers == 1, 700, 1f ) );
            Assert.Equal( 0.5f, Serviceable.ReputationService.ReputationPenalty.Value );
        }
    }
}
