/*
 * Shows frames per second in a sibling Text, sampling frame count and real time over each window
 * of frequency seconds while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Text))]
public class FPSCounter : MonoBehaviour {
	private Text guiText;
	public float frequency = 0.2f;

	private Coroutine fpsRoutine;

	public int FramesPerSec { get; protected set; }

	private void Start() {
		guiText = GetComponent<Text>();
	}

	void OnEnable() {
		fpsRoutine = StartCoroutine(FPS());
	}

	void OnDisable() {
		if (fpsRoutine != null) {
			StopCoroutine(fpsRoutine);
			fpsRoutine = null;
		}
	}

	/// <summary>
	/// Example: 12 frames over 0.2 s gives 60. The text is first written after the first wait, by
	/// which time Start has fetched the Text even though OnEnable runs first.
	/// </summary>
	private IEnumerator FPS() {
		for (;;) {
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(frequency);
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;

			FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
			guiText.text = string.Format("{0} fps", FramesPerSec.ToString());
		}
	}
}
