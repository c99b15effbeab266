/*
 * Preview panel for one selected cart. Show fills the fixed name, description and icon once, and
 * Update refreshes the workplace button, carried-good slot and state text every frame while the
 * panel is active. The two buttons send camera focus to the cart or to its workplace. Hide
 * releases the cart's focus and clears the current cart.
 */
using Rendania.Buildings.UI;
using Rendania.Characters.Carts;
using Rendania.Services;
using Rendania.View.HUD;
using Rendania.View.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Characters.UI
{
	public class CartPanel : PreviewPanel
	{
		/// <summary>
		/// Assigned in Start, so it is null before this panel has started.
		/// </summary>
		public static CartPanel Instance;

		[SerializeField] private Image icon;
		[SerializeField] private TMP_Text nameText;
		[SerializeField] private TMP_Text stateText;
		[SerializeField] private TMP_Text descText;
		[SerializeField] private Button targetUnitButton;
		[SerializeField] private Button targetWorkplaceButton;
		[SerializeField] private GoodSlot goodSlot;

		private Cart cart;

		protected override void Start()
		{
			base.Start();

			Instance = this;

			SetUpButtons();
		}

		private void SetUpButtons()
		{
			targetUnitButton.onClick.AddListener( FocusActor );
			targetWorkplaceButton.onClick.AddListener( FocusWorkplace );
		}

		private void FocusActor()
		{
			GameBlackboardService.OnFocusTransformRequested.OnNext( cart.transform );
		}

		private void FocusWorkplace()
		{
			GameInputService.Focus( BuildingsService.GetBuilding( cart.state.workId ), true );
		}

		public void Show( Cart cart )
		{
			// Showing the cart that is already shown does nothing, which avoids repeating the
			// setup and ShowPicked.
			if ( cart == this.cart )
				return;

			SetUp();
			SetCurrent( cart );
			SetUpMainPanel();
			// Called directly so the panel is filled on the same frame it opens.
			Update();
		}

		private void SetCurrent( Cart cart )
		{
			this.cart = cart;
			cart.ShowPicked();
		}

		private void SetUpMainPanel()
		{
			nameText.text = cart.model.displayName.Text;
			descText.text = cart.model.description.Text;
			icon.sprite = cart.model.icon;
		}

		private void Update()
		{
			if ( !IsActive() )
				return;

			UpdateButtons();
			UpdateGoodSlot();
			UpdateStateText();

			// Cancel input closes the panel.
			if ( InputService.WasCanceled() || cart == null )
				Hide();
		}

		private void UpdateButtons()
		{
			// A workId of 0 means no workplace, so the focus button is disabled.
			targetWorkplaceButton.interactable = cart.state.workId > 0;
		}

		private void UpdateGoodSlot()
		{
			// The slot is hidden when nothing is carried; otherwise it is set up with the carried
			// good.
			if ( cart.state.carriedGood.IsNone() )
				goodSlot.SetActive( false );
			else
				goodSlot.SetUp( cart.state.carriedGood );
		}

		private void UpdateStateText()
		{
			stateText.text = GetStateText();
		}

		private string GetStateText()
		{
			return cart.role.GetStateDescription();
		}

		public override void Hide()
		{
			base.Hide();
			// Focus is released only when a cart is set. Clearing it afterwards lets the next Show
			// pass the same-cart check.
			if ( cart != null )
				GameBlackboardService.OnFocusTransformReleased.OnNext( cart.transform );
			cart = null;
		}

		/// <summary>
		/// Binds each serialized field to the child object at the given path under this panel.
		/// </summary>
		protected override void EditorSetUp()
		{
			base.EditorSetUp();
			this.EnsureComponent( icon, out icon, "Content/MainPanel/RaceIconParent/Mask/Icon" );
			this.EnsureComponent( nameText, out nameText, "Content/MainPanel/Name" );
			this.EnsureComponent( stateText, out stateText, "Content/MainPanel/State" );
			this.EnsureComponent( descText, out descText, "Content/MainPanel/Desc" );
			this.EnsureComponent( targetUnitButton, out targetUnitButton, "Content/TargetUnitButton" );
			this.EnsureComponent( goodSlot, out goodSlot, "Content/CarriedGood/GoodSlot" );
			this.EnsureComponent( targetWorkplaceButton, out targetWorkplaceButton, "Content/TargetWorkplaceButton" );
		}
	}
}
