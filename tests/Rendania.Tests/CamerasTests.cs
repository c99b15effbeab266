/*
 * Starts a game and checks that camera-side systems reach engine objects. The glades fog material
 * is a copy and not the biome default. The 3D listener follows the zoom. The post-process animator
 * and volume follow the season and the motion blur preference. Each fire button click toggles the
 * light.
 */
using Rendania.Controller;
using Rendania.View.Cameras;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Xunit;

namespace Rendania.Tests
{
    public class CamerasTests
    {
        [Fact]
        public void CameraListenerFogLightAndPostProcessesRunToTheEngine() // J35
        {
            TestHost.Start();
            EngineLoop.Run( 2 );
            var game = GameController.Instance;

            var fog = Serviceable.GameBlackboardService.GladesFogMaterial.Value;
            Assert.NotSame( Serviceable.BiomeService.Graphics.gladesDefaultFogMaterial, fog );
            Assert.NotNull( Serviceable.GameBlackboardService.CloudsMaterial.Value );

            var listener = Object.FindObjectOfType<Listener3D>().transform;
            var start = listener.localPosition;
            EngineLoop.Scroll( 3f );
            EngineLoop.Run( 2 );
            // Scrolling by 3 gives a zoom factor of 0.5, and the listener's local position halves
            // with it.
            Assert.Equal( 0.5f, game.CameraController.zoomFactor );
            Assert.Equal( start / 2f, listener.localPosition );

            var post = Object.FindObjectOfType<PostProcessesAnimator>();
            Assert.Same( game.MainCamera.transform, post.transform.parent );
            Assert.True( post.GetComponentInChildren<Animator>().GetBool( Serviceable.CalendarService.Season.ToString() ) );
            Assert.True( post.GetComponentInChildren<Volume>().profile.TryGet( out MotionBlur blur ) );
            // The preference is set to the opposite of the volume's current state. Equality then
            // shows that the blur override follows the preference right away, without a step.
            Serviceable.ClientPrefsService.MotionBlur.Value = !blur.active;
            Assert.Equal( Serviceable.ClientPrefsService.MotionBlur.Value, blur.active );

            var light = Object.FindObjectOfType<Light>();
            Serviceable.ModeService.FireButtonClicked();
            // The first click sets the light to 0 and the second sets it back to 1.
            Assert.Equal( 0f, light.intensity );
            Serviceable.ModeService.FireButtonClicked();
            Assert.Equal( 1f, light.intensity );
        }
    }
}
