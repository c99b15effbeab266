using TMPro;
using UnityEngine;

namespace Rendania.View.UI
{
    /// <summary>
    /// Gives a text's frame the height that its text needs
    /// </summary>
    public class VerticalTextResizer : MonoBehaviour
    {
        public void ForceRebuild()
        {
            var text = GetComponent<TMP_Text>();
            text.rectTransform.sizeDelta = new Vector2(text.rectTransform.sizeDelta.x, text.preferredHeight);
        }
    }
}
