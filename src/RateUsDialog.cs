/*
 * Rating prompt. Its yes button logs two events and opens a store page.
 */
using UnityEngine;

public class RateUsDialog : DialogBase
{
  public override string GetName()
  {
    return "Dialog_RateUs";
  }

  public void OnClickYesButton()
  {
		// The event name is built from GetName, which gives "Dialog_RateUs_ButtonYes".
		AnalyticsManager.Inst.LogEvent(GetName() + "_ButtonYes");
		AnalyticsManager.Inst.LogEvent("Clk_Button_RateUs");

		// The dialog stays open after the link opens.
		Application.OpenURL("market://details?id=com.example.doorsseasons.part3&referrer=utm_source%3DDeepLink%26utm_campaign%3DApp_D5");
  }
}
