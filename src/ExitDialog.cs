/*
 * Dialog that closes the application.
 */
using UnityEngine;

public class ExitDialog : DialogBase
{
  public override string GetName()
  {
    return "Dialog_Exit";
  }

  public void OnClickExitButton()
  {
    // Application.Quit has no effect inside the Unity Editor.
    Application.Quit();
  }
}
