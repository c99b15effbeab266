/*
 * Turns the toRotate transform about the vertical axis, step by step, to face a target. Both
 * positions are first rounded to whole tiles on X and Z. LookAt stops any rotation already running
 * and starts a per-update subscription. RotateTowards ends that subscription once the target angle
 * is reached, and OnDisable ends it too.
 */
using System;
using UniRx;
using UnityEngine;

namespace Rendania.Controller {

public abstract class EGCharacterController : GameMB {

	[SerializeField] Transform toRotate;
	/// <summary>
	/// This is the most degrees turned per update, because it is passed as maxDegreesDelta: a 90°
	/// turn takes 45 updates.
	/// </summary>
	float rotationSpeed = 2;
	LookAtCommand lookAtCommand;
	

	public void LookAt(Transform target) {

		lookAtCommand?.Dispose();
		lookAtCommand = new LookAtCommand(
			GetTargetRot(target), 
			MB.RXService.EveryUpdate().Subscribe(RotateTowards)
		);

	}

	Quaternion GetTargetRot(Transform target) {

		Vector3 direction =
			RoundPosToTile(target.position) - RoundPosToTile(transform.position);

		// Only the yaw of the look rotation is kept, so a target on another height never tilts the
		// character.
		return Quaternion.Euler(0, Quaternion.LookRotation(direction, Vector3.up).eulerAngles.y, 0);

	}

	Vector3 RoundPosToTile(Vector3 position) {
		
		float x = Mathf.RoundToInt(position.x);
		float z = Mathf.RoundToInt(position.z);

		return new Vector3(x, position.y, z);

	}

	void RotateTowards(long delta) {
		toRotate.localRotation = Quaternion.RotateTowards(toRotate.localRotation, lookAtCommand.target, rotationSpeed);
		if (Quaternion.Angle(toRotate.localRotation, lookAtCommand.target) < Mathf.Epsilon) {
			lookAtCommand.Dispose();
		}
	}
	
	void OnDisable() {
		lookAtCommand?.Dispose();
	}

}


public class LookAtCommand : IDisposable {

	public readonly IDisposable routine;
	public readonly Quaternion target;
	
	public LookAtCommand(Quaternion target, IDisposable routine) {
		this.target = target;
		this.routine = routine;
	}

	public void Dispose() {
		routine.Dispose();
	}
}

}
