/*
 * Cart visuals: on death it optionally fires the "Die" trigger and plays an optional 3D sound;
 * picking plays a pick sound only for living carts.
 */
using Rendania.Model.Sound;
using UnityEngine;

namespace Rendania.Characters.Carts
{
  public class CartView : ActorView
  {
    [SerializeField]
    private SoundRef pickSound;

    public void ShowDying( bool showDying, SoundModel sound )
    {
      if ( showDying )
        SetTrigger( "Die" );

      if ( sound != null )
        MB.SoundsManager.Play3DSoundEffect( sound, Position );
    }

    public void ShowPicked( bool isAlive ) { if ( isAlive ) MB.SoundsManager.PlaySoundEffect( pickSound.GetNext() ); }
  }
}
