using System.Linq;
using Rendania.View.HUD;
using Rendania.WorldMap.UI;
using TMPro;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class HUDTests
    {
        static T Find<T>() where T : Component => Object.FindObjectOfType<T>();

        static string[] Texts( Component view ) => view.GetComponentsInChildren<TMP_Text>().Select( t => t.text ).ToArray();

        [Fact]
        public void TheHUDShowsDifficultyGoodsFireAndSeasonRewardsFromTheServices() // J32
        {
            TestHost.Start();
            EngineLoop.Run( 2 );

            Assert.Contains( "I", Texts( Find<DifficultyHUD>() ) );
            Assert.Contains( Serviceable.StorageService.GetAmount( "Wood" ).ToString(), Texts( Find<GoodsCategoryHUDSlot>() ) );

            EngineLoop.Click( Find<FirePanel>().transform.Find( "FireIndicator" ).gameObject );
            EngineLoop.Step();
            Assert.True( Serviceable.ModeService.FireMode.Value );
            Assert.Single( Object.FindObjectsOfType<FuelButton>() );

            foreach ( var model in Serviceable.RacesService.ReaveledRaces )
                Serviceable.VillagersService.SpawnNewVillager( model, Vector3.zero, Quaternion.identity );
            EngineLoop.Run( 40 );
            var slot = Object.FindObjectsOfType<RacesHUDSlot>().First();
            var race = slot.GetRaceModel().Name;
            Assert.Contains( "1", Texts( slot ) );
            EngineLoop.Click( slot.transform.Find( "PanelButton" ).gameObject );
            EngineLoop.Step();
            EngineLoop.Click( Object.FindObjectOfType<FavoringButton>().gameObject );
            Assert.True( Serviceable.ResolveService.IsFavored( race ) );
            Assert.True( Serviceable.ResolveService.IsFavoringOnCooldown() );

            Assert.Null( Find<SeasonRewardsButton>() );
            Serviceable.CornerstonesService.GrantExtraPick( 1, "Extra" );
            Assert.NotNull( Find<SeasonRewardsButton>() );
        }

        [Fact]
        public void TooltipsOpenFilledAndUILayersHideByLockOwner() // J33
        {
            TestHost.Start();
            EngineLoop.Run( 2 );

            EngineLoop.PointerEnter( Find<DifficultyHUD>().gameObject );
            var tooltip = Find<DifficultyTooltip>();
            Assert.Contains( "Difficulty_Settler", string.Join( " ", Texts( tooltip ) ) );
            EngineLoop.PointerExit( Find<DifficultyHUD>().gameObject );
            Assert.Null( Find<DifficultyTooltip>() );

            var camera = Serviceable.BlackboardService.OverlayCamera.Value;
            var tooltips = 1 << LayerMask.NameToLayer( "Tooltips" );
            Serviceable.UIService.SwitchTooltips( this, true );
            Serviceable.UIService.SwitchTooltips( camera, true );
            Serviceable.UIService.SwitchTooltips( this, false );
            Assert.Equal( 0, camera.cullingMask & tooltips );
            Serviceable.UIService.SwitchTooltips( camera, false );
            Assert.Equal( tooltips, camera.cullingMask & tooltips );
        }
    }
}
