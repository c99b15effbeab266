/*
 * On loading, makes one object under the controller with an audio source for effects and two more
 * sources handed to MusicManager. Effects play through PlayOneShot, so several can overlap on the
 * one source. The 3D variants pass straight on to the plain ones. Looped effects repeat on a
 * one-second timer until their stop test says so.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Model.Sound;
using Rendania.Sound;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface ISoundsManager : IService
    {
        void PlayFailedSound();
        void PlaySoundEffect( SoundModel sound );
        MusicManager MusicManager { get; }
        void Play3DSoundEffect( SoundModel sound, Vector3 position );
        void Play3DLoopedSoundEffect( SoundModel sound, Vector3 position, Func<bool> shouldStop );
        void PlayLoopedSoundEffect( SoundModel sound, Func<bool> shouldStop );
    }

    // Plays the interface sounds through one audio source that lives as long as the boot object
    public class SoundsManager : Service, ISoundsManager
    {
        AudioSource source;
        AudioClip failedSound;

        /// <summary>
        /// Must run before any Play call, as each of them uses source.
        /// </summary>
        protected override UniTask OnLoading()
        {
            source = new GameObject( "SoundsManager" ).AddComponent<AudioSource>();
            source.transform.SetParent( Controller.transform );
            failedSound = Resources.Load<AudioClip>( "Sounds/Failed" );
            MusicManager = new MusicManager( source.gameObject.AddComponent<AudioSource>(), source.gameObject.AddComponent<AudioSource>() );
            return base.OnLoading();
        }

        public MusicManager MusicManager { get; private set; }

        public void PlayFailedSound() => source.PlayOneShot( failedSound );

        /// <summary>
        /// A missing sound plays nothing.
        /// </summary>
        public void PlaySoundEffect( SoundModel sound )
        {
            if ( sound != null )
                source.PlayOneShot( sound.clip );
        }

        /// <summary>
        /// Heard from the position in the world.
        /// </summary>
        public void Play3DSoundEffect( SoundModel sound, Vector3 position ) => PlaySoundEffect( sound );

        /// <summary>
        /// Again and again until it should stop.
        /// </summary>
        public void Play3DLoopedSoundEffect( SoundModel sound, Vector3 position, Func<bool> shouldStop ) => PlayLoopedSoundEffect( sound, shouldStop );

        /// <summary>
        /// The first sound plays one second after the call, not at once; each tick asks shouldStop
        /// first, so the test is checked before every play.
        /// </summary>
        public void PlayLoopedSoundEffect( SoundModel sound, Func<bool> shouldStop )
        {
            // Declared before it is assigned so the callback can dispose its own subscription; the
            // first tick comes a second later, by which time loop is set.
            IDisposable loop = null;
            loop = Observable.Interval( TimeSpan.FromSeconds( 1 ) ).Subscribe( _ =>
            {
                if ( shouldStop() )
                    loop.Dispose();
                else
                    PlaySoundEffect( sound );
            } );
        }
    }
}
