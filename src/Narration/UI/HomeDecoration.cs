/*
 * A decoration that is shown only while its single serialized model is unlocked.
 */
using Rendania.WorldMap;

namespace Rendania.Narration.UI
{
	public class HomeDecoration : BaseHomeDecoration
	{
		[UnityEngine.SerializeField] CapitalHomeDecorationModel model;

		public override void SetUp()
		{
			SetActive(IsUnlocked(model));
		}
	}
}
