/*
 * Plays the ironman ending cutscene and picks a scream clip by the narration hand type. It
 * finishes on a timer or a skip request. Finishing runs once: it marks the cutscene as played,
 * then shows the ironman credits if due, or else loads the world map.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Playables;
using UniRx;

namespace Rendania.Intro
{
	public class IronmanEndCutsceneController : MB
	{
		[SerializeField] private AudioSource screamSource;
		[SerializeField] private PlayableDirector director;
		[SerializeField] private AudioClip maleScreamClip;
		[SerializeField] private AudioClip femaleScreamClip;
		[SerializeField] private float duration = 34;

		private bool isFinished;

		private void Start() 
		{
			CallWhenMetaControllerReady(StartCutscene);
		}

		private void StartCutscene() 
		{
			PrepareForEvents();
			director.Play();
			RXService
				.Timer(duration)
				.Subscribe(_ => Finish())
				.AddTo(this);
			SetUpScream();
		}

		private void PrepareForEvents() 
		{
			BlackboardService
				.OnCutsceneSkipRequested
				.Subscribe(_ => Finish())
				.AddTo(this);
		}

		private void SetUpScream() 
		{
			// Woman gets the female clip, and any other hand type gets the male clip. Only the
			// clip is assigned here.
			screamSource.clip = MetaStateService.Narration.handType == NarrationHandType.Woman ? femaleScreamClip : maleScreamClip;
		}

		private void Finish() 
		{
			if (isFinished)
				return;
			
			isFinished = true;
			// Set before the next scene loads, so the played flag is recorded whichever path
			// follows.
			MetaStateService.Ironman.cutscenePlayed = true;
			LoadNextScene();
		}

		private void LoadNextScene()
		{
			if (CreditsService.ShouldShowIronmanCredits())
			{
				CreditsService.ShowIronmanCredits();
				return;
			}

			Controller.LoadWorldMap().Forget();
		}
		
		private void Reset() {
			this.EnsureComponent(ref director);
		}
	}
}
