/*
 * Shows the destruction cursor texture while building destruction mode is on and the default
 * texture otherwise. It also puts the default back when the component is disabled.
 */
using UnityEngine;
using UniRx;

namespace Rendania.Controller
{
	public class GameCursorController : GameMB
	{
		[SerializeField] private Texture2D defaultTexture;
		[SerializeField] private Texture2D destructionTexture;

		void Start()
		{
			ModeService
				.BuildingDestructionMode
				.Subscribe(OnDestructionMode)
				.AddTo(this);
		}

		private void OnDestructionMode(bool isOn) 
		{
			SetCursor(isOn ? destructionTexture : defaultTexture);
		}

		private void SetCursor(Texture2D tex) 
		{
			// A zero hotspot puts the click point at the texture's top-left corner.
			Cursor.SetCursor(tex, Vector2.zero, CursorMode.Auto);
		}

		private void OnDisable() 
		{
			Log.Info("[Quit] OnDisable - Game Cursor");
			// Keeps the destruction cursor from staying on after this object is disabled, for
			// example while quitting.
			SetCursor(defaultTexture);
			Log.Info("[Quit] OnDisable - Game Cursor - Completed");
		}
	}
}
