/*
 * Fills the wiki preview for one topic: a video or else a static image, then the header and body
 * text. Layouts are forced to rebuild and the view scrolls to the top. Show runs these steps in
 * order, so the text is resized before the layouts rebuild and the scroll reset works on the
 * rebuilt content.
 */
using Rendania.Model.Configs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI.Wiki
{
    public class WikiBasicPreview : MB
    {
        [SerializeField]
        ScrollRect scroll;

        [SerializeField]
        TMP_Text header;

        [SerializeField]
        TMP_Text text;

        [SerializeField]
        VerticalTextResizer textResizer;

        [SerializeField]
        Image staticImage;

        [SerializeField]
        VideoPlayerController videoPlayer;

        [SerializeField]
        LayoutGroup[] layouts;

        WikiTopic topic;

        public void Show(WikiTopic topic)
        {
            this.topic = topic;

            SetUpGraphic();
            SetUpHeader();
            SetUpText();
            SetUpLayouts();
            SetUpScroll();
        }
        
        void SetUpGraphic()
        {
            // A topic with a video hides the static image. Otherwise the video player is hidden
            // and the image shown, even when topic.image is null.
            if (topic.video != null) {
                staticImage.SetActive(false);
                videoPlayer.SetUp(topic.video);
            }
            else {
                videoPlayer.Hide();
                staticImage.sprite = topic.image;
                staticImage.SetActive(true);
            }
        }

        void SetUpHeader() => header.text = topic.label.GetText();

        void SetUpText()
        {
            text.text = topic.Text;
            // The text resizer is rebuilt right after the new text is set, before SetUpLayouts
            // rebuilds the layouts.
            textResizer.ForceRebuild();
        }

        void SetUpLayouts()
        {
            // Each layout is rebuilt immediately, from the last array entry to the first, so the
            // array order decides the rebuild order.
            for (var i = layouts.Length - 1; i >= 0; i--) {
                LayoutRebuilder.ForceRebuildLayoutImmediate(layouts[i].GetRectTransform());
            }
        }

        /// <summary>
        /// A normalized vertical position of 1 is the top of the scroll content.
        /// </summary>
        void SetUpScroll() => scroll.verticalNormalizedPosition = 1;

        void EditorSetUp()
        {
            this.EnsureComponent(scroll, out scroll);
            this.EnsureComponent(header, out header, "Viewport/Content/Header");
            this.EnsureComponent(text, out text, "Viewport/Content/Text");
            this.EnsureComponent(textResizer, out textResizer, "Viewport/Content/Text");
            this.EnsureComponent(staticImage, out staticImage, "Viewport/Content/Image/Image");
            this.EnsureComponent(videoPlayer, out videoPlayer, "Viewport/Content/Image/Video");
            this.EnsureArray(layouts, out layouts);
        }
    }
}
