/*
 * Runs the game through TestHost and EngineLoop, and checks the HUD against the services it reads.
 * Each fact starts a fresh host, steps frames and simulates clicks and pointer moves. It then
 * compares TMP_Text contents, component counts and active states with values read from
 * Serviceable. Two helpers serve every fact: Find locates one live component and Texts collects
 * the texts beneath a view. Steps inside a fact run in order, because later assertions depend on
 * villagers, modes, panels and tooltips that earlier steps created.
 */
using System.IO;
using System.Linq;
using Rendania.Buildings;
using Rendania.Characters.UI;
using Rendania.Controller;
using Rendania.Services;
using Rendania.View;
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
        /// <summary>
        /// Returns the first active object of type T, or null when none exists; the absence checks
        /// such as Assert.Null on tooltips and the season rewards button rely on that null.
        /// </summary>
        static T Find<T>() where T : Component => Object.FindObjectOfType<T>();

        /// <summary>
        /// Collects the text of every active TMP_Text on the view and beneath it; labels on
        /// inactive children are skipped, so hidden texts never satisfy a Contains check.
        /// </summary>
        static string[] Texts( Component view ) => view.GetComponentsInChildren<TMP_Text>().Select( t => t.text ).ToArray();

        [Fact]
        public void TheHUDShowsDifficultyGoodsFireConditionsRacesAndSeasonRewardsFromTheServices() // J32
        {
            // A new game reveals no race; its newcomers, of the races that the meta progression has unlocked,
            // reveal theirs
            TestHost.Start();
            Assert.Empty( Serviceable.RacesService.GetRevealedRaces() );
            // RunUntil must report success within the 700 and 1f limits passed to it, meaning at
            // least one newcomer arrived.
            Assert.True( EngineLoop.RunUntil( () => Serviceable.VillagersService.VillagerCount > 0, 700, 1f ) );
            Assert.Equal( new[] { "Human" }, Serviceable.RacesService.GetRevealedRaces() );
            Serviceable.Settings.GetMetaReward( "BeaverUnlock" ).Consume();
            Serviceable.MetaStateService.SaveState();
            EngineLoop.Run( 10 );
            // The game state file is removed before restarting from the data folder, so the next
            // start begins a new game while the meta state saved above, with Beaver unlocked, is
            // read back.
            File.Delete( StateService.FilePath );
            TestHost.Start( TestHost.DataFolder );
            Assert.Empty( Serviceable.RacesService.GetRevealedRaces() );
            EngineLoop.Run( 2 );

            Assert.Contains( "I", Texts( Find<DifficultyHUD>() ) );
            Assert.Contains( Serviceable.StorageService.GetAmount( "Wood" ).ToString(), Texts( Find<GoodsCategoryHUDSlot>() ) );

            // Clicking the indicator child of the fire panel must switch fire mode on and show
            // exactly one fuel button.
            EngineLoop.Click( Find<FirePanel>().transform.Find( "FireIndicator" ).gameObject );
            EngineLoop.Step();
            Assert.True( Serviceable.ModeService.FireMode.Value );
            Assert.Single( Object.FindObjectsOfType<FuelButton>() );
            var hearth = Serviceable.BuildingsService.Hearths.Values.Single();
            var wood = Serviceable.StorageService.GetAmount( "Wood" );
            // With the hearth's burning time at zero, two steps must burn exactly one more wood:
            // if 30 were stored before, 29 remain.
            hearth.state.burningTimeLeft = 0f;
            EngineLoop.Run( 2 );
            Assert.Equal( wood - 1, Serviceable.StorageService.GetAmount( "Wood" ) );
            var fire = Find<GlobalFireIndicator>().transform.Find( "Mask/ProgressImage" ).GetComponent<Image>();
            // Right after that refuel the global fire fill must lie between 0.1 and 0.2, drawn
            // with the material named enabledMaterial.
            Assert.InRange( fire.fillAmount, 0.1f, 0.2f );
            Assert.Equal( "enabledMaterial", fire.material.name );

            var conditions = Find<ConditionsHUD>();
            Assert.Contains( "Fertile soil", string.Join( " ", Texts( conditions ) ) );
            // The conditions HUD holds one effect slot for each condition the effects service
            // reports.
            Assert.Equal( Serviceable.EffectsService.GetAllConditions().Count(), conditions.GetComponentsInChildren<EffectSlot>().Length );
            Assert.Single( conditions.transform.Find( "Resources" ).GetComponentsInChildren<WorldFieldResourceSlot>() );

            // Spawns one villager of each race the meta conditions count as unlocked, which now
            // includes Beaver, so every race slot should show a count of 1.
            foreach ( var model in Serviceable.Settings.Races.Where( Serviceable.MetaConditionsService.IsUnlocked ) )
                Serviceable.VillagersService.SpawnNewVillager( model );
            EngineLoop.Run( 40 );
            var slot = Object.FindObjectsOfType<RacesHUDSlot>().First();
            var race = slot.GetRaceModel().Name;
            Assert.Contains( "1", Texts( slot ) );
            // Opening the slot's panel and clicking its favoring button must favor that race and
            // start the favoring cooldown at once.
            EngineLoop.Click( slot.transform.Find( "PanelButton" ).gameObject );
            EngineLoop.Step();
            EngineLoop.Click( Object.FindObjectOfType<FavoringButton>().gameObject );
            Assert.True( Serviceable.ResolveService.IsFavored( race ) );
            Assert.True( Serviceable.ResolveService.IsFavoringOnCooldown() );
            var panel = slot.transform.Find( "Panel" );
            var rich = Serviceable.RichTextService;
            EngineLoop.Step();
            // The first positive effect shown in the panel must be the favoring effect's resolve,
            // formatted by the rich text service.
            Assert.Equal( rich.GetFormatedCounter( Serviceable.EffectsService.GetResolveFor( Serviceable.Settings.resolveConfig.favoringEffect ) ), Texts( panel.Find( "OtherEffects/Positive" ) ).First() );
            var need = slot.GetRaceModel().racialHousingNeed;
            // Gives the race's only villager the effect of its racial housing need; after one step
            // the need slot's average text must equal the counter formatted from 2.
            Serviceable.VillagersService.Races[race].Single().AddEffect( need.effect );
            EngineLoop.Step();
            Assert.Equal( rich.GetFormatedCounter( 2 ), panel.GetComponentInChildren<RaceNeedSlot>().transform.Find( "AverageText" ).GetComponent<TMP_Text>().text );
            Assert.Contains( Serviceable.VillagersService.VillagerCount.ToString(), Texts( Find<RacesStatsHUD>() ) );

            // Picking a race makes the races pointer follow the mouse; its content's screen x must
            // equal 300 when both values are rounded to two decimal places.
            Serviceable.GameBlackboardService.PickedRace.Value = slot.GetRaceModel();
            EngineLoop.MoveMouse( new Vector2( 300f, 200f ) );
            EngineLoop.Step();
            var pointer = Find<RacesPointer>().transform.Find( "Content" );
            Assert.Equal( 300f, GameController.Instance.OverlayCamera.WorldToScreenPoint( pointer.position ).x, 2 );

            var harvest = Object.FindObjectsOfType<HarvestSlot>();
            var picked = harvest.First( s => !s.IsCancel );
            // The first click highlights only the picked harvest slot; the second click on the
            // same slot clears every highlight.
            EngineLoop.Click( picked.gameObject );
            Assert.All( harvest, s => Assert.Equal( s == picked, s.transform.Find( "Highlight" ).gameObject.activeSelf ) );
            EngineLoop.Click( picked.gameObject );
            Assert.All( harvest, s => Assert.False( s.transform.Find( "Highlight" ).gameObject.activeSelf ) );

            // The season rewards button exists only while a pick is pending, so granting one extra
            // pick must create it.
            Assert.Null( Find<SeasonRewardsButton>() );
            Serviceable.CornerstonesService.GrantExtraPick( 1, "Extra" );
            Assert.NotNull( Find<SeasonRewardsButton>() );
        }

        [Fact]
        public void TooltipsOpenFilledAndUILayersHideByLockOwner() // J33
        {
            TestHost.Start();
            EngineLoop.Run( 2 );
            // A fresh game starts with no UI tooltip and no world tooltip.
            Assert.Empty( Object.FindObjectsOfType<Tooltip>() );
            Assert.Empty( Object.FindObjectsOfType<WorldTooltip>() );

            // Hovering the difficulty HUD opens its tooltip with the difficulty name; leaving it
            // must make the tooltip unfindable again.
            EngineLoop.PointerEnter( Find<DifficultyHUD>().gameObject );
            var tooltip = Find<DifficultyTooltip>();
            Assert.Contains( "Settler", Texts( tooltip ) );
            EngineLoop.PointerExit( Find<DifficultyHUD>().gameObject );
            Assert.Null( Find<DifficultyTooltip>() );

            Serviceable.VillagersService.SpawnNewVillager( Serviceable.Settings.GetRace( "Human" ) );
            var human = Object.FindObjectsOfType<RacesHUDSlot>().Single( s => s.GetRaceModel().Name == "Human" );
            // Steps 30 frames after hovering the race icon before reading four fields of the race
            // tooltip by their child paths.
            EngineLoop.PointerEnter( human.transform.Find( "RaceIcon" ).gameObject );
            EngineLoop.Run( 30 );
            Assert.Equal( new[] { "Humans", "Farming", "Warmth", "Locked" }, new[] { "Name", "Speciaization1/Counter", "Speciaization2/Counter", "RevealEffect/Counter" }
                .Select( path => Find<RaceSlotTooltip>().transform.Find( path ).GetComponent<TMP_Text>().text ) );

            new BuildingCreator().CreateCompletedBuilding( Serviceable.Settings.GetBuilding( "Shelter" ), new Vector2Int( 2, 2 ) );
            // Hovering the homeless counter opens the housing tooltip and leaves no race tooltip
            // to find; the Desc field must read 2 once the Shelter is built.
            EngineLoop.PointerEnter( Find<RacesStatsHUD>().transform.Find( "HomelessIcon/Counter" ).gameObject );
            Assert.Null( Find<RaceSlotTooltip>() );
            Assert.Equal( "2", Find<HousingHUDTooltip>().transform.Find( "StatusTexts/Basic/Desc" ).GetComponent<TMP_Text>().text );
            Assert.Contains( "Humans houses", Texts( Find<HousingHUDTooltip>() ) );
            // Asks the blackboard to show the Human race panel so its need slot exists; hovering
            // that slot must replace the housing tooltip with the race need tooltip.
            Serviceable.GameBlackboardService.OnRacePanelShowRequested.OnNext( human.GetRaceModel() );
            EngineLoop.PointerEnter( Find<RaceNeedSlot>().gameObject );
            Assert.Null( Find<HousingHUDTooltip>() );
            Assert.Contains( "Own house", string.Join( " ", Texts( Find<RaceNeedTooltip>() ) ) );

            EngineLoop.PointerEnter( Find<TraderPanelPopupButton>().gameObject );
            Assert.Equal( new[] { "Trader", "Build a trading post to trade with the traders who come by." }, Texts( Find<SimpleTooltip>().transform.Find( "BothContent" ) ) );
            EngineLoop.PointerEnter( Find<TradeRoutesPopupButton>().gameObject );
            // Hovering the trade routes button must reuse the simple tooltip and show the locked
            // message in its Desc field.
            Assert.Equal( "Trade routes are not unlocked yet.", Find<SimpleTooltip>().transform.Find( "BothContent/Desc" ).GetComponent<TMP_Text>().text );

            var time = Serviceable.TooltipsService.Get<TimeTooltip>();
            // Shows the time tooltip for a moment 65 seconds ahead, which must read 1:05; after 67
            // one-second steps that moment has passed and the tooltip must be gone.
            time.Show( Find<TimeScalePanel>().RectTransform, "Storm", GameMB.GameTime + 65f );
            Assert.Equal( new[] { "Storm", "1:05" }, Texts( Find<TimeTooltip>() ) );
            EngineLoop.Run( 67, 1f );
            Assert.Null( Find<TimeTooltip>() );

            // Switching the UI off with this test as lock owner hides the fire panel, so Find
            // returns null and the Unity bool conversion gives false; switching it back restores
            // it.
            Serviceable.Services.UIService.SwitchUI( this, true );
            Assert.False( Find<FirePanel>() );
            Serviceable.Services.UIService.SwitchUI( this, false );
            Assert.True( Find<FirePanel>() );

            var camera = Serviceable.BlackboardService.OverlayCamera.Value;
            // The Tooltips layer as a culling mask bit: a layer index of 5 gives 1 << 5, which is
            // 32.
            var tooltips = 1 << LayerMask.NameToLayer( "Tooltips" );
            Serviceable.Services.UIService.SwitchTooltips( this, true );
            Serviceable.Services.UIService.SwitchTooltips( camera, true );
            // Two owners hold the tooltip lock; releasing one must keep the layer culled, and only
            // releasing the camera's lock as well restores the bit.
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

            // Runs until the calendar reaches the Clearance season, which brings a pick and so the
            // season rewards button.
            EngineLoop.RunUntil( () => Serviceable.CalendarService.Season == Model.Season.Clearance, 70, 1f );
            // A reroll, as the rerolls effect grants it
            Serviceable.StateService.Gameplay.cornerstonesRerollsLeft = 1;
            EngineLoop.Step();
            // Opens the popup through the button's child named Button, after a step lets the popup
            // build.
            EngineLoop.Click( Find<SeasonRewardsButton>().transform.Find( "Button" ).gameObject );
            EngineLoop.Step();
            var reroll = Find<SeasonRewardsPopup>().transform.Find( "Content/RerollButton" ).GetComponent<Button>();
            // The single reroll must be spent: the button turns non-interactable and the rerolls
            // counter drops from 1 to 0.
            EngineLoop.Click( reroll.gameObject );
            Assert.False( reroll.interactable );
            Assert.Equal( 0, Serviceable.StateService.Gameplay.cornerstonesRerollsLeft );
            var options = Object.FindObjectsOfType<WikiEffectSlot>();
            // After the reroll the popup must offer exactly these two effects; names are sorted so
            // slot order does not matter.
            Assert.Equal( new[] { "BiggerStorages", "FertileSoil" }, options.Select( o => o.Effect.Name ).OrderBy( n => n ) );

            var picked = options.Single( o => o.Effect.Name == "BiggerStorages" );
            // Picking BiggerStorages must apply it at once: storage bonus capacity becomes 5, the
            // pick is recorded in stats, the button disappears and no popup stays open.
            EngineLoop.Click( picked.gameObject );
            Assert.Equal( 5, Serviceable.StateService.Effects.globalStoragesBonusCapacity );
            Assert.Equal( new[] { "BiggerStorages" }, Serviceable.StateService.Stats.cornerstonesPicked );
            Assert.Null( Find<SeasonRewardsButton>() );
            Assert.False( Serviceable.PopupsService.AnyPopupActive() );
        }
    }
}
