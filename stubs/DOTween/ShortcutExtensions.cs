// Stand-in for DOTween's shortcut extensions (DG.Tweening DO* methods on engine and UI objects): each makes
// a tween that sets its end value at once.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// The duration is never read in this stub, unlike DOTween, where it is the tween's length
        /// in seconds.
        /// </summary>
        public static Tweener DOMove( this Transform target, Vector3 endValue, float duration ) =>
            new Tweener( () => target.position = endValue );

        public static Tweener DOLocalMove( this Transform target, Vector3 endValue, float duration ) =>
            new Tweener( () => target.localPosition = endValue );

        public static Tweener DOLocalRotate( this Transform target, Vector3 endValue, float duration ) =>
            new Tweener( () => target.localRotation = Quaternion.Euler( endValue.x, endValue.y, endValue.z ) );

        public static Tweener DOSizeDelta( this RectTransform target, Vector2 endValue, float duration ) =>
            new Tweener( () => target.sizeDelta = endValue );

        /// <summary>Snapping rounds the end value to a whole number.</summary>
        public static Tweener DOAnchorPosX( this RectTransform target, float endValue, float duration, bool snapping = false ) =>
            new Tweener( () => target.anchoredPosition = new Vector2( snapping ? Mathf.RoundToInt( endValue ) : endValue, target.anchoredPosition.y ) );

        public static Tweener DOColor( this Graphic target, Color endValue, float duration ) =>
            new Tweener( () => target.color = endValue );

        public static Tweener DOVerticalNormalizedPos( this ScrollRect target, float endValue, float duration ) =>
            new Tweener( () => target.verticalNormalizedPosition = endValue );

        public static Tweener DOIntensity( this Light target, float endValue, float duration ) =>
            new Tweener( () => target.intensity = endValue );

        public static Tweener DOShadowStrength( this Light target, float endValue, float duration ) =>
            new Tweener( () => target.shadowStrength = endValue );
    }
}
