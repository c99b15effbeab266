/*
 * Popup that opens on the world blackboard's gender pick request while it is active. It lets the
 * player pick a hand type from its slots. A pick stores the slot's value in narration state and
 * closes the popup. Closing requests the home popup only when a value of zero or more is stored.
 */
using Rendania.View.Popups;
using Rendania.WorldMap;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Narration.UI
{
    public class GenderPickPopup : Popup, IWorldObject
	{
		[SerializeField] Button hideButton;
		[SerializeField] GenderPickSlot[] slots;

		protected override void Start()
		{
			base.Start();

			StartButtons();
			PrepareForEvents();
		}

		void StartButtons()
		{
			hideButton.AddCallback(Hide);
		}

		void PrepareForEvents()
		{
			this.GetWorldBlackboardService().GenderPickPopupRequested.WhenActive(this).Subscribe(_ => Show()).AddTo(this);
		}

		public void Show()
		{
			SetUpSlots();
			AnimateShow();
		}

		void SetUpSlots()
		{
			foreach (var slot in slots)
				slot.SetUp(OnSlotClicked);
		}

		void OnSlotClicked(int gender)
		{
			MB.MetaStateService.Narration.handType = gender;
			Hide();
		}

		public override void Hide()
		{
			base.Hide();

			if (IsGenderPicked())
				this.GetWorldBlackboardService().HomePopupRequested.OnNext();
		}

		/// <summary>
		/// A negative hand type is treated as no pick made yet.
		/// </summary>
		bool IsGenderPicked() => MB.MetaStateService.Narration.handType >= 0;

		protected override GameObject GetMainParent() => content.gameObject;

		protected override void EditorSetUp()
		{
			base.EditorSetUp();
			this.EnsureArray(slots, out slots);
		}
	}
}
