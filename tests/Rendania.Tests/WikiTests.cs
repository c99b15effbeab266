/*
 * Opens the wiki through a blackboard topic request, then checks its categories, previews, search
 * filters and building previews. Texts gathers the text of every TMP_Text under each component of
 * a given type, and the asserts compare that with what the wiki shows. Each category is opened by
 * clicking its button, and the slots shown are then counted.
 */
using System.Linq;
using Rendania.View.UI;
using Rendania.View.UI.Wiki;
using TMPro;
using UniRx;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class WikiTests
    {
        static string[] Texts<T>() where T : Component =>
            Object.FindObjectsOfType<T>().SelectMany( v => v.GetComponentsInChildren<TMP_Text>() ).Select( t => t.text ).ToArray();

        [Fact]
        public void TheWikiOpensOnATopicListsPreviewsAndFilters() // J34
        {
            TestHost.Start();
            EngineLoop.Run( 2 );

            // Requesting a topic opens the popup, and one step later it is found.
            Serviceable.BlackboardService.WikiTopicRequested.OnNext( Serviceable.Settings.wikiTopics[ 1 ] );
            EngineLoop.Step();
            Assert.NotNull( Object.FindObjectOfType<WikiPopup>() );
            Assert.Equal( new[] { "Basics", "Perks", "Species", "Buildings" }, Texts<WikiCategoryButton>() );
            Assert.Contains( "Traders come by and buy goods.", Texts<WikiBasicPreview>() );

            var input = Object.FindObjectOfType<WikiTopicSearchBar>().GetComponentInChildren<TMP_InputField>();
            input.text = "basics";
            // The search runs on onEndEdit, and "basics" leaves one slot.
            input.onEndEdit.Invoke( input.text );
            Assert.Single( Object.FindObjectsOfType<WikiBasicSlot>() );

            EngineLoop.Click( Object.FindObjectsOfType<WikiCategoryButton>()[ 1 ].gameObject );
            Assert.Equal( 2, Object.FindObjectsOfType<WikiEffectSlot>().Length );
            EngineLoop.Click( Object.FindObjectsOfType<WikiCategoryButton>()[ 2 ].gameObject );
            Assert.Equal( 2, Object.FindObjectsOfType<WikiRaceSlot>().Length );
            input = Object.FindObjectOfType<RacesSearchBar>().GetComponentInChildren<TMP_InputField>();
            // The races search bar belongs to the species category just opened, and a step passes
            // before searching it.
            EngineLoop.Step();
            input.onEndEdit.Invoke( "beaver" );
            Assert.Single( Object.FindObjectsOfType<WikiRaceSlot>() );

            EngineLoop.Click( Object.FindObjectsOfType<WikiCategoryButton>()[ 3 ].gameObject );
            // The buildings category lists each building whose category is on the HUD.
            Assert.Equal( Serviceable.Settings.Buildings.Count( b => b.category.isOnHUD ), Object.FindObjectsOfType<WikiBuildingSlot>().Length );
            // A preview request for the Workshop activates its preview object and leaves the one
            // named Simple inactive.
            Serviceable.BlackboardService.OnBuildingPreviewRequested.OnNext( Serviceable.Settings.GetBuilding( "Workshop" ) );
            var previews = Object.FindObjectOfType<WikiBuildingsPanel>().transform.Find( "Previews" );
            Assert.True( previews.Find( "Workshop" ).gameObject.activeSelf );
            Assert.False( previews.Find( "Simple" ).gameObject.activeSelf );
        }
    }
}
