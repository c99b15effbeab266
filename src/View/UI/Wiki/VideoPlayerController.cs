/*
 * Shows a video clip paused, with a play button over it, and toggles playback when the video or
 * the play button is clicked. SetUp starts loading the clip without awaiting it and activates the
 * panel at once. Hide only deactivates the object.
 */
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Rendania.View.UI.Wiki
{
    public class VideoPlayerController : MB
    {
        [SerializeField]
        VideoPlayer videoPlayer;

        [SerializeField]
        Button videoButton;

        [SerializeField]
        Button playButton;

        void Start()
        {
            StartButtons();
        }

        void StartButtons()
        {
            playButton.OnClickAsObservable()
                .Subscribe(_ => SwitchVideo())
                .AddTo(this);
            
            videoButton.OnClickAsObservable()
                .Subscribe(_ => SwitchVideo())
                .AddTo(this);

        }

        public void SetUp(VideoClip video)
        {
            // The task is not awaited, so the panel and play button are shown before the clip is
            // ready.
            SetUpVideo(video).Forget();
            SetUpPlayButton();
            SetActive(true);
        }

        void SetUpPlayButton() => playButton.SetActive(true);

        public void Hide()
        {
            SetActive(false);
        }

        /// <summary>
        /// The clip is assigned, the player yields a frame, starts playing, yields again and pauses
        /// as soon as isPlaying reports true. This leaves the clip loaded but stopped. Every wait
        /// uses this object's destroy token, so destroying the panel ends the sequence.
        /// </summary>
        async UniTask SetUpVideo(VideoClip video)
        {
            if (videoPlayer.isPlaying) {
                videoPlayer.Stop();
            }

            videoPlayer.clip = video;
            await Tasks.Yield(GetDestroyToken());
            videoPlayer.Play();
            await Tasks.Yield(GetDestroyToken());
            await Tasks.WaitUntil(() => videoPlayer.isPlaying, GetDestroyToken());
            videoPlayer.Pause();
        }

        void SwitchVideo()
        {
            // The play button is visible exactly while the video is paused, so clicking either the
            // button or the video resumes playback and hides the button.
            if (IsPlaying()) {
                playButton.SetActive(true);
                videoPlayer.Pause();
            }
            else {
                playButton.SetActive(false);
                videoPlayer.Play(); 
            }
        }

        bool IsPlaying() => videoPlayer.isPlaying;

        void EditorSetUp()
        {
            this.EnsureComponent(videoPlayer, out videoPlayer);
            this.EnsureComponent(videoButton, out videoButton);
            this.EnsureComponent(playButton, out playButton, "PlayButton");
        }
    }
}
