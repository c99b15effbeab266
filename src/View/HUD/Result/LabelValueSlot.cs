using TMPro;
using UnityEngine;

namespace Rendania.View.HUD.Result
{
    /// <summary>
    /// A row of a list: a label and its value
    /// </summary>
    public class LabelValueSlot : MB
    {
        [SerializeField] TMP_Text label;
        [SerializeField] TMP_Text value;

        public void SetUp(string label, string value)
        {
            this.label.text = label;
            this.value.text = value;
        }

        void EditorSetUp()
        {
            this.EnsureComponent(label, out label, "Label");
            this.EnsureComponent(value, out value, "Value");
        }
    }
}
