/*
 * A wiki page asset: a label, a text, an optional video and an image, with isActive and text kept
 * private and read through properties.
 */
using UnityEngine;
using UnityEngine.Video;

namespace Rendania.Model.Configs
{
    /// <summary>
    /// A page of the in-game wiki
    /// </summary>
    [CreateAssetMenu( menuName = "Rendania/Wiki Topic" )]
    public class WikiTopic : SO
    {
        /// <summary>
        /// Defaults to true, so a new topic is active until cleared.
        /// </summary>
        [SerializeField] bool isActive = true;
        public LocaText label;
        [SerializeField] LocaText text;
        public VideoClip video;
        public Sprite image;

        public bool IsActive => isActive;
        public string Text => text.Text;
    }
}
