using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    // A race's panel under its HUD slot: the race's name and the favoring of it
    public class RacePanel : GameMB
    {
        [SerializeField] TMP_Text nameText;
        [SerializeField] FavoringButton favoringButton;
        [SerializeField] Button hideButton;

        public void SetUp( RaceModel race, Transform topEdgeAnchor )
        {
            nameText.text = race.pluralName.Text;
            favoringButton.SetUp( race );
            hideButton.AddCallback( Hide );
            transform.position = new Vector3( transform.position.x, topEdgeAnchor.position.y, transform.position.z );
        }

        public void Show() => SetActive( true );

        public void Hide() => SetActive( false );

        void EditorSetUp()
        {
            EnsureComponent( nameText, out nameText, "Name" );
            EnsureComponent( favoringButton, out favoringButton, "FavoringButton" );
            EnsureComponent( hideButton, out hideButton, "HideButton" );
            SetActive( false );
        }
    }
}
