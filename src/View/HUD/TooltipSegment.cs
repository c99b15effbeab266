/*
 * One header-and-description block inside a larger tooltip. SetUp fills both labels and activates
 * the block in one call.
 */
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
    public class TooltipSegment : MB
    {
        [SerializeField] TMP_Text header;
        [SerializeField] TMP_Text desc;

        public void SetUp(string header, string desc)
        {
            this.header.text = header;
            this.desc.text = desc;
            SetActive(true);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(header, out header, "Header");
            this.EnsureComponent(desc, out desc, "Desc");
        }
    }
}
