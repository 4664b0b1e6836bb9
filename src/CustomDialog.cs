/*
 * Configurable dialog with two buttons. Callers reset it with Clear, set the texts, the button
 * labels and the button count, and attach click handlers. DialogBase.Show then displays it inside
 * the shared dialog panel. Each button's delegate starts out holding only Hide, so a click closes
 * the panel before running any handlers added later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CustomDialog : DialogBase
{
  public delegate void ButtonEventsDelegate();

	public Text headerText;
	public Text descText;
	public RectTransform button1;
	public RectTransform button2;
  public Image button1Image;
  public Image button2Image;
  public Text button1Text;
	public Text button2Text;

	[Space]
	public float smallButtonScale;

  public event ButtonEventsDelegate button1Events;
	public event ButtonEventsDelegate button2Events;

  private Vector2[] buttonPositions;
  private int curButtonsCount;

	public override string GetName()
  {
    return "Dialog_Custom";
  }

	/// <summary>
	/// Restores the defaults so that texts or handlers from an earlier use don't carry over.
	/// </summary>
	public void Clear()
  {
    SetButtonsCount(2);
    SetHederText(string.Empty);
    SetDescText(string.Empty);

    SetButton1Text("OK");
    SetButton2Text("CANCEL");

    ClearButton1Events();
    ClearButton2Events();
	}

  /// <summary>
  /// Types targetString into text over 0.4 s with an OutSine ease, after a 0.1 s delay.
  /// </summary>
  private void SetTextByTween(Text text, string targetString)
  {
		text.DOText(targetString, 0.4f, false)
      .SetEase(Ease.OutSine)
      .SetDelay(0.1f);
  }

  public void SetHederText(string text)
  {
    // Null and empty input both become an empty string.
    if (!string.IsNullOrEmpty(text))
    {
      headerText.text = text;
    }
    else
    {
      headerText.text = string.Empty;
    }
  }

  public void SetDescText(string text)
  {
    if (!string.IsNullOrEmpty(text))
    {
      descText.text = text;
    }
    else
    {
      descText.text = string.Empty;
    }
  }

  public void SetButtonsCount(int count)
  {
    // The positions are cached on the first call, so the two-button layout can be restored after
    // the one-button layout has moved button1.
    if (buttonPositions == null)
    {
      buttonPositions = new Vector2[2];
      buttonPositions[0] = button1.anchoredPosition;
      buttonPositions[1] = button2.anchoredPosition;
    }

    if (count != curButtonsCount)
    {
      // With one button, button1 keeps its cached y, moves to x = 0 and returns to full scale, and
      // button2 is hidden. Counts other than 1 or 2 change nothing.
      if (count == 1) // if middle
      {
        button1.anchoredPosition = new Vector2(0f, buttonPositions[0].y);
        button2.gameObject.SetActive(false);
        button1.localScale = Vector3.one;
		  }
      else
      if (count == 2)
      {
        button1.anchoredPosition = buttonPositions[0];
        button2.anchoredPosition = buttonPositions[1];
        button2.gameObject.SetActive(true);
        // button1 is shrunk by smallButtonScale on x and y when it sits beside button2.
        button1.localScale = new Vector3(smallButtonScale, smallButtonScale, 1);
      }
    }
  }

  public void SetButton1Text(string text)
  {
    button1Text.text = text;
  }

  public void SetButton2Text(string text)
  {
		button2Text.text = text;
	}

  public void AddButton1Event(ButtonEventsDelegate buttonEvent)
  {
    button1Events += buttonEvent;
  }

  public void AddButton2Event(ButtonEventsDelegate buttonEvent)
  {
    button2Events += buttonEvent;
  }

	public void ClearButton1Events()
	{
    // Multicast delegates run in subscription order, so Hide runs before any handler added after
    // this reset.
    button1Events = null;
    button1Events += Hide;
	}

	public void ClearButton2Events()
	{
    button2Events = null;
    button2Events += Hide;
	}

	public void OnClickButton1()
  {
    // The delegate is null only when nothing is subscribed, for example before the first Clear.
    if (button1Events != null)
    {
      button1Events();
    }
  }

  public void OnClickButton2()
  {
		if (button2Events != null)
		{
			button2Events();
		}
	}

  public void OnClickMoreGamesButton()
  {
    DialogManager.Inst.ShowMoreGamesDialog(GetName());
  }
}
