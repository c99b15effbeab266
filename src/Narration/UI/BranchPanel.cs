/*
 * Shows a branch's executable choices as slots, reusing or creating slots in order and hiding the
 * leftovers, then rebuilds the layout. Picking a choice hides the panel before running that
 * choice.
 */
using Rendania.Model.Narration;
using Rendania.View;
using Rendania.View.Popups;
using System.Collections.Generic;

namespace Rendania.Narration.UI
{
	public class BranchPanel : WorldMB
	{
		[UnityEngine.SerializeField] VerticalLayout layout;
		[UnityEngine.SerializeField] List<ChoiceSlot> slots;

		BranchModel model;

		public void SetUp(BranchModel model)
		{
			this.model = model;
			Activate();
			SetUpSlots();
			RebuildLayout();
		}

		void SetUpSlots()
		{
			int shown = 0;

			foreach (var choice in model.choices)
			{
				// Choices that cannot execute get no slot, so slot indexes follow shown choices
				// rather than choice positions.
				if (!choice.CanExecute())
					continue;

				this.GetOrCreate(slots, shown++).SetUp(choice, OnPicked);
			}

			this.HideRest(slots, shown);
		}

		void RebuildLayout()
		{
			layout.Rebuild(slots);
		}

		void OnPicked(ChoiceModel choice)
		{
			Deactivate();
			choice.Execute();
		}

		public void Hide()
		{
			Deactivate();
		}

		void EditorSetUp()
		{
			this.EnsureComponent(layout, out layout);
			this.EnsureArray(slots, out slots);
		}
	}
}
