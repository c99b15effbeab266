// Stand-in for TextMeshPro's input field (TMPro TMP_InputField): keeps its text; onEndEdit is raised by
// whoever ends the edit (the host, by Invoke).
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        public string text = "";

        public SubmitEvent onEndEdit { get; } = new SubmitEvent();

        public void SetTextWithoutNotify( string input ) => text = input;

        public class SubmitEvent : UnityEvent<string> { }
    }
}
