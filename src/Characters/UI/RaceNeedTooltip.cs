using Rendania.Model;
using TMPro;
using UnityEngine;

namespace Rendania.Characters.UI
{
	/// <summary>
	/// Tooltip of a race's need on the HUD: the need's name and what meeting it gives
	/// </summary>
	public class RaceNeedTooltip : Tooltip
	{
		[SerializeField] private TMP_Text nameText;
		[SerializeField] private TMP_Text descText;

		private NeedModel need;

		public void Show( RectTransform target, RaceModel race, NeedModel need )
		{
			this.need = need;
			nameText.text = need.DisplayName;
			descText.text = need.Description;
			AnimateShow( target );
		}

		/// <summary>
		/// Ignored when another need has taken over the tooltip since.
		/// </summary>
		public void Hide( NeedModel need )
		{
			if ( this.need == need )
				ForceHide();
		}

		protected override void EditorSetUp()
		{
			base.EditorSetUp();
			this.EnsureComponent( nameText, out nameText, "Name" );
			this.EnsureComponent( descText, out descText, "Desc" );
		}
	}
}
