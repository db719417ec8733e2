/*
 * Makes the attached camera an orthographic UI overlay and registers it with the UI manager.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    private void Start()
    {
		camera.clearFlags = CameraClearFlags.Depth;
		camera.isOrthoGraphic = true;
		camera.orthographicSize = 1;
        camera.depth = 100;
        Game.GetUIManager().camera = camera;
    }
}
