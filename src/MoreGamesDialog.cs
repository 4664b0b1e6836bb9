/*
 * Dialog with no behaviour of its own. Its name is used as the source in the base class's
 * analytics events.
 */
using UnityEngine;

public class MoreGamesDialog : DialogBase
{
  public override string GetName()
  {
    return "Dialog_MoreGames";
  }
}
