/*
 * Shows one section's header text, then moves itself to the end of its siblings and activates.
 */
using TMPro;
using UnityEngine;

namespace Rendania.Intro
{
	public class CreditsHeader : MB
	{
		[SerializeField] private TMP_Text header;

		public void SetUp(string text) 
		{
			header.text = text;
			SetAsLast();
			Activate();
		}

		private void Reset() {
			this.EnsureComponent(ref header);
		}
	}
}
