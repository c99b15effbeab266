/*
 * Switches world map music and ambient sound in response to blackboard events. World music plays
 * once the map is ready and after the capital closes. Capital music is picked by how many capital
 * structures are built, and home music plays when the home popup is requested. Music stops when a
 * cycle-end animation sequence starts and restarts when the cycle ends. Once scene loading starts,
 * the player is disabled and StartMusic does nothing.
 */
using Rendania.WorldMap;
using UniRx;
using UnityEngine;
using System;
using System.Linq;

namespace Rendania.Sound
{
	public class WorldMusicPlayer : WorldMB
	{
		MusicManager MusicManager => MB.SoundsManager.MusicManager;

		bool disabled;
		/// <summary>
		/// The capital clip last started, or null while world or home music is playing; used to
		/// skip redundant switches.
		/// </summary>
		Model.Sound.SoundRef currentCapitalClip;

		void Start()
		{
			CallWhenMapReady(StartMusic);
			PrepareForEvents();
		}

		void PrepareForEvents()
		{
			MB.Controller.OnSceneLoadingStarted.Subscribe(_ => Disable()).AddTo(this);

			WorldBlackboardService.OnCapitalFieldClicked.Subscribe(_ => PlayCapitalMusic()).AddTo(this);
			WorldBlackboardService.OnCapitalClosed.Subscribe(_ => PlayWorldMusic()).AddTo(this);
			// Switches only when the structure count maps to a clip other than the one recorded as
			// current.
			WorldBlackboardService.CapitalUpgradeUnlocked.Where(_ => ShouldChangeCapitalMusic()).Subscribe(_ => PlayCapitalMusic()).AddTo(this);
			WorldBlackboardService.HomePopupRequested.Subscribe(_ => PlayHomeMusic()).AddTo(this);
			WorldBlackboardService.HomePopupCloseRequested.Subscribe(_ => PlayCapitalMusic()).AddTo(this);

			WorldBlackboardService.OnCycleEndPhase.Where(phase => phase == CycleEndPhase.AnimationsSequenceStartd).Subscribe(_ => StopMusic()).AddTo(this);
			WorldBlackboardService.OnCycleEndPhase.Where(phase => phase == CycleEndPhase.CycleEnded).Subscribe(_ => StartMusic()).AddTo(this);
		}

		void StartMusic()
		{
			if (disabled)
				return;

			MusicManager.PlayAmbient(MB.Sounds.WorldAmbient);
			MusicManager.AdjustToGameSpeed();

			PlayWorldMusic();
		}

		void PlayCapitalMusic()
		{
			currentCapitalClip = GetMusicForCapital();

			MusicManager.PlayAmbient(MB.Sounds.WorldAmbient);
			MusicManager.PlayMusic(currentCapitalClip);
		}

		void PlayWorldMusic()
		{
			currentCapitalClip = null;
			MusicManager.PlayMusic(MB.Sounds.WorldMusic);
		}

		void PlayHomeMusic()
		{
			currentCapitalClip = null;
			MusicManager.PlayAmbient(MB.Sounds.HomeAmbient);
			MusicManager.PlayMusic(MB.Sounds.HomeMusic);
		}

		Model.Sound.SoundRef GetMusicForCapital() =>
			MB.Sounds.CapitalMusicLevels[Mathf.Min(CountCapitalStrucutres(), MB.Sounds.CapitalMusicLevels.Length - 1)];

		bool ShouldChangeCapitalMusic() => GetMusicForCapital() != currentCapitalClip;

		/// <summary>
		/// Counts structures with a level above zero, so unbuilt structures do not raise the music
		/// level.
		/// </summary>
		int CountCapitalStrucutres() => MB.Settings.capitalStructures.Count(s => WorldMB.CapitalService.GetStructureLevel(s) > 0);

		void StopMusic()
		{
			MusicManager.StopMusic();
			MusicManager.StopAmbient();
		}

		void Disable()
		{
			disabled = true;
			StopMusic();
		}
	}
}
