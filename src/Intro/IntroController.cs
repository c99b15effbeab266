/*
 * Plays the intro timeline and loads the game after duration seconds or when a skip is requested.
 * It reports the intro's start and finish to funnel analytics.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Playables;
using UniRx;

namespace Rendania.Intro
{
	public class IntroController : MB
	{
		[SerializeField] private PlayableDirector director;
		[SerializeField] private float duration = 34;

		private bool isFinished;

		void Start() 
		{
			CallWhenMetaControllerReady(StartIntro);
		}

		private void StartIntro() 
		{
			PrepareForEvents();
			SendStartAnalytics();
			director.Play();
			RXService
				.Timer(duration)
				.Subscribe(_ => Finish())
				.AddTo(this);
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
			SendEndAnalytics();
			// The timer and the skip event both call Finish, and this flag lets only the first one
			// load the game.
			if (isFinished)
				return;
			
			Log.Info("[Debug] Load Game from Intro");
			isFinished = true;
			Controller.LoadGame().Forget();
		}

		private void SendStartAnalytics() 
		{
			AnalyticsService.Funnel.IntroStarted();
		}

		private void SendEndAnalytics() 
		{
			AnalyticsService.Funnel.IntroFinished();
		}
		
		private void Reset() {
			this.EnsureComponent(ref director);
		}
	}
}
