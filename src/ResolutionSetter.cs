/*
 * Sets the screen to the design resolution and forces the camera's projection to the design
 * aspect.
 */
using UnityEngine;

public class ResolutionSetter : MonoBehaviour
{
	public bool changeResolution = false;

	private void Awake()
	{
		if (changeResolution)
			StretchCamera();
	}

	public void SetResolution()
	{
		Screen.SetResolution(Const.resolutionWidth, Const.resolutionHeight, true, 
                Screen.currentResolution.refreshRate);
	}

	[ContextMenu("Stretch")]
	public void StretchCamera()
	{
		// Sets m00 and m11 so the visible half-height stays the orthographic size and the
		// half-width is 0.6 times it. Example: size 500 gives sizeMult 2, m11 = 2/1000 = 0.002
		// (half-height 500) and m00 = 2/600 (half-width 300), whatever the screen shape.
		var currHeight = GetComponent<Camera>().orthographicSize;

        var baseHeight = Const.resolutionHeight;
        var baseWidth = Const.resolutionWidth;

        var sizeMult = baseHeight / currHeight;
        var heightMult = sizeMult / baseHeight;
        var widthMult = sizeMult / baseWidth;

        var projMatrix = GetComponent<Camera>().projectionMatrix;
        projMatrix.m00 = widthMult;
        projMatrix.m11 = heightMult;

        GetComponent<Camera>().projectionMatrix = projMatrix;
    }
}
