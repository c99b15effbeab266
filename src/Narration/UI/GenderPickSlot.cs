/*
 * A button that reports its inspector-set gender value to the callback last given through SetUp.
 */
using Rendania.WorldMap;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Narration.UI
{
	public class GenderPickSlot : MB
	{
		[SerializeField] int gender;
		[SerializeField] Button button;

		System.Action<int> callback;

		void Start()
		{
			button.AddCallback(OnClick);
		}

		public void SetUp(System.Action<int> callback)
		{
			this.callback = callback;
		}

		void OnClick()
		{
			callback(gender);
		}

		void EditorSetUp()
		{
			this.EnsureComponent(button, out button);
		}
	}
}
