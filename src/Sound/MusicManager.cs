using System;
using Rendania.Model.Sound;
using UniRx;
using UnityEngine;

namespace Rendania.Sound
{
	/// <summary>
	/// Plays one music and one ambience, each looped from a set of sounds; the ambience can follow the game's speed
	/// </summary>
	public class MusicManager
	{
		readonly AudioSource music;
		readonly AudioSource ambient;
		IDisposable gameSpeed;

		public MusicManager(AudioSource music, AudioSource ambient)
		{
			this.music = music;
			this.ambient = ambient;
		}

		public void PlayMusic(SoundRef sound) => Play(music, sound);

		public void PlayAmbient(SoundRef sound) => Play(ambient, sound);

		public void StopMusic() => music.Stop();

		public void StopAmbient() => ambient.Stop();

		/// <summary>
		/// The ambience plays as fast as the game runs; a new start of the music follows it once.
		/// </summary>
		public void AdjustToGameSpeed()
		{
			gameSpeed?.Dispose();
			gameSpeed = Serviceable.BlackboardService.GlobalTimeScale.Subscribe(scale => ambient.pitch = scale).AddTo(ambient);
		}

		static void Play(AudioSource source, SoundRef sound)
		{
			source.clip = sound?.GetNext()?.clip;
			source.Play();
		}
	}
}
