using Rendania.Model.Sound;
using UnityEngine;

namespace Rendania.View.Popups
{
    // Base of the popups: the main parent opens with the show sound and counts as an open popup until it closes
    public abstract class Popup : GameMB
    {
        [SerializeField] protected RectTransform content;

        protected virtual void Start()
        {
        }

        protected abstract GameObject GetMainParent();

        protected void AnimateShow()
        {
            GetMainParent().SetActive( true );
            SoundsManager.PlaySoundEffect( GetShowSound() );
            PopupsService.PopupOpened( this );
        }

        public bool IsShown() => GetMainParent().activeSelf;

        public virtual void Hide()
        {
            GetMainParent().SetActive( false );
            PopupsService.PopupClosed( this );
        }

        protected virtual SoundModel GetShowSound() => null;

        protected virtual void EditorSetUp()
        {
            EnsureComponent( content, out content, "Content" );
            content.SetActive( false );
        }

        void OnDestroy() => PopupsService.PopupClosed( this );
    }
}
