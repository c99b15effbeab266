/*
 * Shows one credits section's banner sprite, moves itself to the end of its siblings, and hides
 * itself when the section has no sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Intro
{
	public class CreditSectionImage : MB
	{
		[SerializeField] private Image image;

		public void SetUp(Sprite sprite) 
		{
			image.sprite = sprite;
			SetAsLast();
			SetActive(sprite != null);
		}

		private void Reset() {
			this.EnsureComponent(ref image, "Image");
		}
	}
}
