/*
 * Sends the Escape key to the scene manager and plays a click sound.
 */
using UnityEngine;

public class DeviceBackButtonListenner : MonoBehaviour
{
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
            // The key is ignored while the loading panel is active.
            if (Singleton<GUIManager>.Inst.controller.loadingPanel.IsActive)
                return;

			Managers.SceneManager.Inst.OnBackButtonPressed();

			SFXManager.Inst.PlayGUIClick();
		}
	}
}
