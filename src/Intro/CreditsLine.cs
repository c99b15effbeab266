/*
 * Shows one credits entry's role and name in separate text fields, then moves itself to the end of
 * its siblings and activates. Lines therefore appear in the order SetUp is called.
 */
using Rendania.Model.Configs;
using TMPro;
using UnityEngine;

namespace Rendania.Intro
{
	public class CreditsLine : MB
	{
		[SerializeField] private TMP_Text role;
		[SerializeField] private TMP_Text nameText;

		public void SetUp(CreditsEntry entry) 
		{
			SetUpTexts(entry);
			SetAsLast();
			Activate();
		}

		private void SetUpTexts(CreditsEntry entry) 
		{
			role.text = entry.role;
			nameText.text = entry.name;
		}

		private void Reset() {
			this.EnsureComponent(ref role, "Role");
			this.EnsureComponent(ref nameText, "Name");
		}
	}
}
