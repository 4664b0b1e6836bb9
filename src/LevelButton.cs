/*
 * Shows one level's button: its sprite, colours and cover indicator by state, plus the short id
 * label. Refresh rewrites visuals only when the state or id changed since its last call. A click
 * hands the level to the GUI controller's level handler.
 */
using UnityEngine;
using UnityEngine.UI;
using Managers;

public class LevelButton : MonoBehaviour
{
	public Image image;

	public Image coverImage;

	public Text levelIdLabel;

	[Space]
	public Sprite missedSprite;
	public Sprite lockedSprite;
	public Sprite availableSprite;

	[Space]
	public Sprite lockedIndicator;
	public Sprite completedIndicator;

	[Space]
	public Color missedImageColor;

    [Space]
    public Color availableTextColor;
    public Color lockedTextColor;
    public Color missedTextColor;

	/// <summary>
	/// Null and -1 never match a real level, so the first Refresh always applies both.
	/// </summary>
	private State? prevLevelState;
	private Level level;
	private int prevLevelId = -1;

	public void SetLevel(Level level)
	{
		this.level = level;
	}

	/// <summary>
	/// SetLevel must have been called first.
	/// </summary>
	public void Refresh()
	{
        if (level.state != prevLevelState)
        {
            prevLevelState = level.state;
            switch (level.state)
            {
            // Missed shows the tinted image with no cover; Locked and Completed show the cover
            // with their indicator sprite.
            case State.Missed:
                levelIdLabel.color = missedTextColor;
                image.sprite = missedSprite;
                image.color = missedImageColor;
                coverImage.SetAlpha(0f);
                break;
            case State.Locked:
                levelIdLabel.color = lockedTextColor;
                image.sprite = lockedSprite;
                image.color = Color.white;
                coverImage.SetAlpha(1f);
                coverImage.sprite = lockedIndicator;
                break;
            case State.Available:
                levelIdLabel.color = availableTextColor;
                image.sprite = availableSprite;
                image.color = Color.white;
                coverImage.SetAlpha(0f);
                break;
            case State.Completed:
                levelIdLabel.color = availableTextColor;
                image.sprite = availableSprite;
                image.color = Color.white;
                coverImage.SetAlpha(1f);
                coverImage.sprite = completedIndicator;
                break;
            }
            // Resizes the button to the newly set sprite's pixel size.
            image.SetNativeSize();
        }

		if (level.id != prevLevelId)
		{
			prevLevelId = level.id;
			levelIdLabel.text = level.idShortStr;
		}
	}

	public void OnClick()
	{
		Singleton<GUIManager>.Inst.controller.levels.OnClickLevel(level);
	}
}
