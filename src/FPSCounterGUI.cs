/*
 * Shows frames per second in the attached GUIText. A coroutine started on enable and stopped on
 * disable counts frames against real time over each sampling window.
 */
using System.Collections;
using UnityEngine;


[RequireComponent( typeof( GUIText ) )]
public class FPSCounterGUI : MonoBehaviour {


    public int FramesPerSec { get; protected set; }

    private GUIText guiText;

    public float frequency = 0.2f;

    private Coroutine fpsRoutine;



    void Start() {
        guiText = GetComponent<GUIText>();
    }

    void OnEnable() {
        // OnEnable runs before Start, but the coroutine first writes text only after its initial
        // wait, by which time Start has cached guiText.
        fpsRoutine = StartCoroutine( FPS() );
    }

    void OnDisable() {
        if( fpsRoutine != null ) {
            StopCoroutine( fpsRoutine );
            fpsRoutine = null;
        }
    }

    IEnumerator FPS() {

        while( true ) {
            // Capture frame-per-second
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds( frequency );
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            // Display it
            FramesPerSec = Mathf.RoundToInt( frameCount / timeSpan );
            guiText.text = string.Format( "{0} fps", FramesPerSec.ToString() );
        }
    }
}
