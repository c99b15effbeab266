/*
 * A button slot that shows a choice's text and sizes itself to the text height. When clicked, it
 * passes its choice to the callback given in SetUp.
 */
using Rendania.Model.Narration;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Rendania.View;

namespace Rendania.Narration.UI
{
	public class ChoiceSlot : WorldMB, ISlot
	{
		[SerializeField] TMP_Text text;
		[SerializeField] Button button;

		ChoiceModel model;
		System.Action<ChoiceModel> callback;

		private void Start()
		{
			StartButton();
		}

		void StartButton()
		{
			button.AddCallback(OnClick);
		}

		public void SetUp(ChoiceModel model, System.Action<ChoiceModel> callback)
		{
			this.model = model;
			this.callback = callback;

			Activate();
			SetUpText();
		}

		void SetUpText()
		{
			text.SetText(model.GetText());
			text.RecalculateClipping();
			text.RecalculateMasking();
			// The mesh update is forced so preferredHeight reflects the new text before it is
			// read. The slot then takes that height and keeps its current width.
			text.ForceMeshUpdate(true, true);

			RectTransform.sizeDelta = GetTextSize();
		}

		void OnClick()
		{
			callback(model);
		}

		public Vector2 GetTextSize()
		{
			return new Vector2(RectTransform.sizeDelta.x, text.preferredHeight);
		}

		void EditorSetUp()
		{
			this.EnsureComponent(text, out text, "Label");
			this.EnsureComponent(button, out button, "Button");
		}
	}
}
