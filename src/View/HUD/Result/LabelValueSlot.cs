using TMPro;
using UnityEngine;

namespace Rendania.View.HUD.Result
{
    // A row of a list: a label and its value
    public class LabelValueSlot : MB
    {
        [SerializeField] TMP_Text label;
        [SerializeField] TMP_Text value;

        public void SetUp( string label, string value )
        {
            this.label.text = label;
            this.value.text = value;
        }

        void EditorSetUp()
        {
            EnsureComponent( label, out label, "Label" );
            EnsureComponent( value, out value, "Value" );
        }
    }
}
