/*
 * Moves this object from its starting local position toward its parent's origin as the camera zoom
 * factor goes from 0 to 1.
 */
using UnityEngine;

#nullable enable
namespace Rendania.View.Cameras {
  public class Listener3D : GameMB {

    Vector3 initialpos;

    void Start() {
      initialpos = transform.localPosition;
    }

    void Update() {
      transform.localPosition = Vector3.Lerp(initialpos, Vector3.zero, GameController.CameraController.zoomFactor);
    }

  }
}
