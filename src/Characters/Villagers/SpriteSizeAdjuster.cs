/*
 * Sets a sprite on a renderer and rescales the renderer so the sprite's size follows targetSize
 * relative to a 100 pixels-per-unit baseline.
 */
using UnityEngine;

namespace Rendania.Characters.Villagers
{
    public class SpriteSizeAdjuster : MB
    {
        #region Props
        [SerializeField] private Vector2 targetSize = new Vector2(0.35f, 0.35f);
        #endregion

        #region Construction
        [SerializeField] private SpriteRenderer spriteRenderer;

        public void SetSprite(Sprite sprite)
        {
            spriteRenderer.sprite = sprite;

            AdjustSize();
        }

        private void AdjustSize()
        {
            // A sprite imported at 200 pixels per unit gives scale 2, so the default target
            // becomes a local scale of 0.7 by 0.7.
            var scale = spriteRenderer.sprite.pixelsPerUnit / 100;

            spriteRenderer.transform.localScale = new Vector3(targetSize.x * scale, targetSize.y * scale, 1);
        }

        private void SetUp()
        {
            this.EnsureComponent(spriteRenderer, out spriteRenderer);
        }
        #endregion
    }
}
