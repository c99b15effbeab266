/*
 * Builds the credits list from config, scrolls it linearly, then leaves for the next scene.
 * StartIntro fills the reusable image, header and line items in config order, re-pins the manually
 * ordered objects, starts the scroll tween and starts the end timer. Either the timer or a skip
 * request can call Finish. The isFinished flag lets only the first call load a scene.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Rendania;
using Rendania.Model.Configs;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Rendania.Intro
{
	public class CreditsController : MB
	{
		[SerializeField] private ScrollRect scroll;
		[SerializeField] private List<CreditSectionImage> images;
		[SerializeField] private List<CreditsHeader> headers;
		[SerializeField] private List<CreditsLine> lines;

		[HeaderAttribute("Manual Refs")]
		[SerializeField] private RectTransform[] objectsToMoveAsFirst;
		[SerializeField] private RectTransform[] objectsToMoveAsLast;

		[HeaderAttribute("Settings")]
		[SerializeField] private float initialNormalizedY = 1.15f;
		[SerializeField] private float finalNormalizedX = -0.15f;
		[SerializeField] private float duration = 34;
		[SerializeField] private float durationOffset = 15;

		private bool isFinished;

		private CreditsConfig Config => Settings.creditsConfig;

		void Start() 
		{
			CallWhenMetaControllerReady(StartIntro);
		}

		private void StartIntro() 
		{
			SetUpCredits();
			SetUpManualObjects();
			PrepareForEvents();
			PrepareForSroll().Forget();
			PrepareForEnd();
		}

		private void SetUpCredits() 
		{
			int banner = 0, pair = 0;
			foreach (var credit in Config.sections)
			{
				// Each SetUp moves its item to the end of its siblings, so call order sets the
				// visual order: image, header, then that section's lines.
				GetOrCreate(images, banner).SetUp(credit.image);
				GetOrCreate(headers, banner++).SetUp(credit.header);
				foreach (var entry in credit.credits)
				{
					GetOrCreate(lines, pair++).SetUp(entry);
				}
			}
		}

		/// <summary>
		/// Runs after SetUpCredits so these objects end up before and after all the generated
		/// items.
		/// </summary>
		private void SetUpManualObjects() 
		{
			foreach (var item in objectsToMoveAsFirst)
				item.SetAsFirstSibling();
			
			foreach (var item in objectsToMoveAsLast)
				item.SetAsLastSibling();
		}

		private void PrepareForEnd() 
		{
			// Fires after scroll duration plus offset, 34 + 15 = 49 seconds with the defaults, so
			// the scroll ends before the scene changes.
			RXService
				.Timer(duration + durationOffset, true)
				.Subscribe(_ => Finish())
				.AddTo(this);
		}

		private async UniTask PrepareForSroll() 
		{
			await Tasks.Yield(GetDestroyToken());
			// Normalized positions outside 0–1 push the content past its edges. The scroll starts
			// at 1.15, above the top, and the tween below ends at -0.15, past the bottom.
			scroll.verticalNormalizedPosition = initialNormalizedY;
			scroll.DOVerticalNormalizedPos(finalNormalizedX, duration).SetEase(Ease.Linear);
		}

		private void PrepareForEvents() 
		{
			BlackboardService
				.OnCutsceneSkipRequested
				.Subscribe(_ => Finish())
				.AddTo(this);
		}

		private void Finish() 
		{
			if (isFinished)
				return;

			isFinished = true;
			LoadNextScene();
		}

		private void LoadNextScene()
		{
			// With no post-credits source set, it goes to the menu. Otherwise it runs the source
			// once and clears it so later credits fall back to the menu.
			if (BlackboardService.PostCreditsSceneSource.Value == null)
			{
				Controller.LoadMenu();
				return;
			}

			BlackboardService.PostCreditsSceneSource.Value().Forget();
			BlackboardService.PostCreditsSceneSource.Value = null;
		}

		private void Reset() {
			this.EnsureComponent(ref scroll, "ScrollView");
			this.EnsureArray(ref images);
			this.EnsureArray(ref headers);
			this.EnsureArray(ref lines);
		}
	}
}
