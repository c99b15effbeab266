/*
 * Shows at most one element: the last one in array order whose model is unlocked. Every other
 * element is hidden.
 */
namespace Rendania.Narration.UI
{
    public class HomeDecorationSet : BaseHomeDecoration
	{
		[UnityEngine.SerializeField] HomeDecorationSetElement[] elements;

		public override void SetUp()
		{
			foreach (var element in elements)
				element.Deactivate();

			for (int i = elements.Length - 1; i >= 0; i--)
			{
				if (IsUnlocked(elements[i].model))
				{
					elements[i].Activate();
					return;
				}
			}
		}

		void EditorSetUp()
		{
			this.EnsureArray(elements, out elements);
		}
	}
}
