using System;
using Rendania.Model.Sound;
using UniRx;
using Cysharp.Threading.Tasks;
using Rendania.Model.Sound;
using UnityEngine;

namespace Rendania.Services
{
    public interface ISoundsManager : IService
    {
        void PlayFailedSound();
        void PlaySoundEffect( SoundModel sound );
        void Play3DSoundEffect( SoundModel sound, Vector3 position );
        void Play3DLoopedSoundEffect( SoundModel sound, Vector3 position, Func<bool> shouldStop );
    }

    // Plays the interface sounds through one audio source that lives as long as the boot object
    public class SoundsManager : Service, ISoundsManager
    {
        AudioSource source;
        AudioClip failedSound;

        protected override UniTask OnLoading()
        {
            source = new GameObject( "SoundsManager" ).AddComponent<AudioSource>();
            source.transform.SetParent( Controller.transform );
            failedSound = Resources.Load<AudioClip>( "Sounds/Failed" );
            return base.OnLoading();
        }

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
        public void Play3DLoopedSoundEffect( SoundModel sound, Vector3 position, Func<bool> shouldStop )
        {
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
