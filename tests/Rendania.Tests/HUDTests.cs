using System.Linq;
using Rendania.Buildings;
using Rendania.Characters.UI;
using Rendania.Controller;
using Rendania.View.HUD;
using Rendania.View.HUD.Conditions;
using Rendania.View.UI.Wiki;
using Rendania.WorldMap.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Rendania.Tests
{
    public class HUDTests
    {
        static T Find<T>() where T : Component => Object.FindObjectOfType<T>();

        static string[] Texts( Component view ) => view.GetComponentsInChildren<TMP_Text>().Select( t => t.text ).ToArray();

        [Fact]
        public void TheHUDShowsDifficultyGoodsFireConditionsRacesAndSeasonRewardsFromTheServices() // J32
        {
            TestHost.Start();
            EngineLoop.Run( 2 );

            Assert.Contains( "I", Texts( Find<DifficultyHUD>() ) );
            Assert.Contains( Serviceable.StorageService.GetAmount( "Wood" ).ToString(), Texts( Find<GoodsCategoryHUDSlot>() ) );

            EngineLoop.Click( Find<FirePanel>().transform.Find( "FireIndicator" ).gameObject );
            EngineLoop.Step();
            Assert.True( Serviceable.ModeService.FireMode.Value );
            Assert.Single( Object.FindObjectsOfType<FuelButton>() );
            var hearth = Serviceable.BuildingsService.Hearths.Values.Single();
            var wood = Serviceable.StorageService.GetAmount( "Wood" );
            hearth.state.burningTimeLeft = 0f;
            EngineLoop.Run( 2 );
            Assert.Equal( wood - 1, Serviceable.StorageService.GetAmount( "Wood" ) );
            var fire = Find<GlobalFireIndicator>().transform.Find( "Mask/ProgressImage" ).GetComponent<Image>();
            Assert.InRange( fire.fillAmount, 0.1f, 0.2f );
            Assert.Equal( "enabledMaterial", fire.material.name );

            var conditions = Find<ConditionsHUD>();
            Assert.Contains( "Biome_Meadow_Soil", string.Join( " ", Texts( conditions ) ) );
            Assert.Equal( Serviceable.EffectsService.GetAllConditions().Count(), conditions.GetComponentsInChildren<EffectSlot>().Length );
            Assert.Single( conditions.transform.Find( "Resources" ).GetComponentsInChildren<WorldFieldResourceSlot>() );

            foreach ( var model in Serviceable.RacesService.ReaveledRaces )
                Serviceable.VillagersService.SpawnNewVillager( model );
            EngineLoop.Run( 40 );
            var slot = Object.FindObjectsOfType<RacesHUDSlot>().First();
            var race = slot.GetRaceModel().Name;
            Assert.Contains( "1", Texts( slot ) );
            EngineLoop.Click( slot.transform.Find( "PanelButton" ).gameObject );
            EngineLoop.Step();
            EngineLoop.Click( Object.FindObjectOfType<FavoringButton>().gameObject );
            Assert.True( Serviceable.ResolveService.IsFavored( race ) );
            Assert.True( Serviceable.ResolveService.IsFavoringOnCooldown() );
            var panel = slot.transform.Find( "Panel" );
            var rich = Serviceable.RichTextService;
            EngineLoop.Step();
            Assert.Equal( rich.GetFormatedCounter( Serviceable.EffectsService.GetResolveFor( Serviceable.Settings.resolveConfig.favoringEffect ) ), Texts( panel.Find( "OtherEffects/Positive" ) ).First() );
            var need = slot.GetRaceModel().racialHousingNeed;
            Serviceable.VillagersService.Races[race].Single().AddEffect( need.effect );
            EngineLoop.Step();
            Assert.Equal( rich.GetFormatedCounter( 2 ), panel.GetComponentInChildren<RaceNeedSlot>().transform.Find( "AverageText" ).GetComponent<TMP_Text>().text );
            Assert.Contains( Serviceable.VillagersService.VillagerCount.ToString(), Texts( Find<RacesStatsHUD>() ) );

            Serviceable.GameBlackboardService.PickedRace.Value = slot.GetRaceModel();
            EngineLoop.MoveMouse( new Vector2( 300f, 200f ) );
            EngineLoop.Step();
            var pointer = Find<RacesPointer>().transform.Find( "Content" );
            Assert.Equal( 300f, GameController.Instance.OverlayCamera.WorldToScreenPoint( pointer.position ).x, 2 );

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

            new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "Shelter" ), new Vector2Int( 2, 2 ) );
            EngineLoop.PointerEnter( Find<RacesStatsHUD>().transform.Find( "HomelessIcon/Counter" ).gameObject );
            Assert.Equal( "2", Find<HousingHUDTooltip>().transform.Find( "StatusTexts/Basic/Desc" ).GetComponent<TMP_Text>().text );
            Serviceable.GameBlackboardService.OnRacePanelShowRequested.OnNext( Find<RacesHUDSlot>().GetRaceModel() );
            EngineLoop.PointerEnter( Find<RaceNeedSlot>().gameObject );
            Assert.Contains( "Resolve_RacialHousing", string.Join( " ", Texts( Find<RaceNeedTooltip>() ) ) );

            var camera = Serviceable.BlackboardService.OverlayCamera.Value;
            var tooltips = 1 << LayerMask.NameToLayer( "Tooltips" );
            Serviceable.Services.UIService.SwitchTooltips( this, true );
            Serviceable.Services.UIService.SwitchTooltips( camera, true );
            Serviceable.Services.UIService.SwitchTooltips( this, false );
            Assert.Equal( 0, camera.cullingMask & tooltips );
            Serviceable.Services.UIService.SwitchTooltips( camera, false );
            Assert.Equal( tooltips, camera.cullingMask & tooltips );
        }

        [Fact]
        public void TheSeasonNamedByTheBiomeBringsAPickThatThePopupTakes() // J32
        {
            TestHost.Start();
            EngineLoop.Run( 2 );
            Assert.Null( Find<SeasonRewardsButton>() );

            EngineLoop.RunUntil( () => Serviceable.CalendarService.Season == Model.Season.Clearance, 70, 1f );
            // A reroll, as the rerolls effect grants it
            Serviceable.StateService.Gameplay.cornerstonesRerollsLeft = 1;
            EngineLoop.Step();
            EngineLoop.Click( Find<SeasonRewardsButton>().transform.Find( "Button" ).gameObject );
            EngineLoop.Step();
            var reroll = Find<SeasonRewardsPopup>().transform.Find( "Content/RerollButton" ).GetComponent<Button>();
            EngineLoop.Click( reroll.gameObject );
            Assert.False( reroll.interactable );
            Assert.Equal( 0, Serviceable.StateService.Gameplay.cornerstonesRerollsLeft );
            var options = Object.FindObjectsOfType<WikiEffectSlot>();
            Assert.Equal( new[] { "BiggerStorages", "FertileSoil" }, options.Select( o => o.Effect.Name ).OrderBy( n => n ) );

            var picked = options.Single( o => o.Effect.Name == "BiggerStorages" );
            EngineLoop.Click( picked.gameObject );
            Assert.Equal( 5, Serviceable.StateService.Effects.globalStoragesBonusCapacity );
            Assert.Equal( new[] { "BiggerStorages" }, Serviceable.StateService.Stats.cornerstonesPicked );
            Assert.Null( Find<SeasonRewardsButton>() );
            Assert.False( Serviceable.PopupsService.AnyPopupActive() );
        }
    }
}
