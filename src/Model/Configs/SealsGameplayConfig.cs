/*
 * Asset with the seal end animation's duration, zoom and camera movement time, plus a DOTween Ease
 * that defaults to InOutSine.
 */
using DG.Tweening;
using UnityEngine;

namespace Rendania.Model.Configs {

	[CreateAssetMenu( menuName = "Rendania/Configs/Seals Gameplay Config" )]
	public class SealsGameplayConfig : SO {

		[Header("End Anim")]
		public float endAnimDuration = 2f;
		public float endAnimZoom = 0.6f;
		public float endAnimCameraMovementDuration = 2f;
		public Ease cameraMovementEase = Ease.InOutSine;

	}

}
