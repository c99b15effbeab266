using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    // One workplace of a building: the name of its worker, none where it is free; a click calls back
    public class BuildingWorkerSlot : MB
    {
        [SerializeField] Button button;
        [SerializeField] TMP_Text nameText;

        Action onClick;

        void Start() => button.AddCallback( () => onClick() );

        public void SetUp( string workerName, Action onClick )
        {
            nameText.text = workerName;
            this.onClick = onClick;
        }

        void EditorSetUp()
        {
            EnsureComponent( button, out button );
            EnsureComponent( nameText, out nameText, "Name" );
        }
    }
}
