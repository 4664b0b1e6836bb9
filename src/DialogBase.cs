/*
 * Shared base for dialogs. Show opens the common dialog panel through the GUI manager and
 * activates this dialog. Hide closes only the panel. Each click handler logs an analytics event
 * tagged with GetName as "src" and then opens an external link.
 */
using UnityEngine;

public abstract class DialogBase : MonoBehaviour
{
  public bool isShowBottomPanel;

  public abstract string GetName();

  /// <summary>
  /// Order matters: ShowPanel disables every known dialog, and Enable then reactivates only this
  /// one.
  /// </summary>
  public virtual void Show()
  {
    GUIManager.Inst.controller.dialogController.ShowPanel(isShowBottomPanel);
    Enable();
  }

  /// <summary>
  /// This method is not virtual and does not deactivate the dialog itself. The dialog stays active
  /// until the panel's next Reset.
  /// </summary>
  public void Hide()
  {
    GUIManager.Inst.controller.dialogController.HidePanel();
  }

  public void Enable()
  {
    gameObject.SetActive(true);
  }

  public void Disable()
  {
    gameObject.SetActive(false);
  }

  /// <summary>
  /// activeSelf reads only this object's own flag, so the result can be true while the panel above
  /// it is inactive.
  /// </summary>
  public bool IsEnabled()
  {
    return gameObject.activeSelf;
  }

  public void OnClickBackButton()
  {
    Hide();
  }

	/// <summary>
	/// The click is logged before the link opens, with this dialog's name as the source.
	/// </summary>
	public void OnClickD1Banner()
  {
    AnalyticsManager.Inst.LogEvent("Clk_Banner_D1", "src", GetName());
    Application.OpenURL("market://details?id=com.example.doorsseasons.part1&referrer=utm_source%3DDeepLink%26utm_campaign%3DApp_D5");
	}

	public void OnClickD2Banner()
  {
    AnalyticsManager.Inst.LogEvent("Clk_Banner_D2", "src", GetName());
    Application.OpenURL("market://details?id=com.example.doorsseasons.part2&referrer=utm_source%3DDeepLink%26utm_campaign%3DApp_D5");
	}

  public void OnClickD3Banner()
  {
    AnalyticsManager.Inst.LogEvent("Clk_Banner_D3", "src", GetName());
    Application.OpenURL("market://details?id=com.example.doors3&referrer=utm_source%3DDeepLink%26utm_campaign%3DApp_D5");
  }

  public void OnClickD4Banner()
  {
    AnalyticsManager.Inst.LogEvent("Clk_Banner_D4", "src", GetName());
    Application.OpenURL("market://details?id=com.example.doors4&referrer=utm_source%3DDeepLink%26utm_campaign%3DApp_D5");
  }

  public void OnClickFBButton()
  {
    AnalyticsManager.Inst.LogEvent("Clk_Social_FB", "src", GetName());
    Application.OpenURL("https://www.facebook.com/ExampleStudio/");
  }

  public void OnClickVKButton()
  {
    AnalyticsManager.Inst.LogEvent("Clk_Social_VK", "src", GetName());
    Application.OpenURL("http://vk.com/example_studio");
  }

  public void OnClickGPButton()
  {
    AnalyticsManager.Inst.LogEvent("Clk_Social_GP", "src", GetName());
    Application.OpenURL("https://plus.google.com/000000000000000000000");
  }

  public void OnClickTWButton()
  {
    AnalyticsManager.Inst.LogEvent("Clk_Social_TW", "src", GetName());
    Application.OpenURL("https://twitter.com/intent/user?user_id=0000000000");
  }
}
