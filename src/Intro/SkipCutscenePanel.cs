/*
 * Lets the player skip a cutscene by holding Cancel for chargingTime seconds, with a progress bar
 * while it is held. Pressing stores the unscaled start time, and releasing resets it. When the
 * hold is long enough, Update publishes OnCutsceneSkipRequested, the event the cutscene
 * controllers use to finish.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UniRx;

namespace Rendania.Intro
{
	public class SkipCutscenePanel : MB
	{
		[SerializeField] private float chargingTime = 2;
		[SerializeField] private GameObject content;
		[SerializeField] private Image progressBar;

		/// <summary>
		/// Unscaled time when Cancel was pressed. Zero or less means no hold is in progress, and
		/// StopCharging sets it to -1.
		/// </summary>
		private float lastDown;

		private void OnEnable() 
		{
			InputConfig.Cancel.performed += OnInputStart;
			InputConfig.Cancel.canceled += OnInputEnd;
		}

		private void OnDisable() 
		{
			InputConfig.Cancel.performed -= OnInputStart;
			InputConfig.Cancel.canceled -= OnInputEnd;
		}

		private void OnInputStart(InputAction.CallbackContext context) 
		{
			StartCharging();
		}

		private void OnInputEnd(InputAction.CallbackContext context) 
		{
			StopCharging();
		}

		private void StartCharging()
		{ 
			// Unscaled time keeps charging working when the time scale is zero.
			lastDown = Time.unscaledTime;
			content.SetActive(true);
		}

		private void Update() 
		{
			if (lastDown <= 0)
				return;

			if (progressBar != null)
				progressBar.fillAmount = Mathf.Clamp01(GetChargingProgress());

			// Pressed at 10.0 with chargingTime 2, the bar reads 0.5 at 11.0 and the skip fires on
			// the first frame after 12.0.
			if (Time.unscaledTime > lastDown + chargingTime)
				OnFullyCharged();
		}

		private void OnFullyCharged() 
		{
			// Resets first so lastDown is -1 and the next frame does not fire a second skip.
			StopCharging();
			BlackboardService.OnCutsceneSkipRequested.OnNext();
		}

		private void StopCharging() 
		{
			lastDown = -1;
			progressBar.fillAmount = 0;
			content.SetActive(false);
		}

		private float GetChargingProgress() 
		{
			return (Time.unscaledTime - lastDown) / chargingTime;
		}

		private void EditorSetUp()
		{
			EnsureComponent(ref content, "Content");
			this.EnsureComponent(ref progressBar, "Content/Progress");
			content.SetActive(false);
		}
	}
}
