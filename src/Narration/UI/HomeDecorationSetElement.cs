using Rendania.WorldMap;

namespace Rendania.Narration.UI
{
	/// <summary>
	/// One of the decorations of a set, of which the home shows the last unlocked
	/// </summary>
	public class HomeDecorationSetElement : MB
	{
		public CapitalHomeDecorationModel model;
	}
}
