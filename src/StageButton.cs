/*
 * A stage list entry. SetStage labels it with the stage's Roman-numeral id and alias, or with a
 * placeholder while locked. Refresh swaps the sprite only when the state changed since the last
 * call, and clicks pass the stage to the stages controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageButton : MonoBehaviour {
	public Image image;
	public Text nameLabel;
	[Space(5)]
	public Sprite lockedSprite;
	public Sprite missedSprite;

	private Sprite defaultSprite;
	private Stage stage;
	/// <summary>
	/// Nullable, so the first Refresh never matches the stored state and always applies a sprite.
	/// </summary>
	private State? prevState;

	public void Awake() {
		defaultSprite = image.sprite;
	}

	public void SetStage(Stage targetStage) {
		stage = targetStage;
		// The label is set only here, so a later state change leaves it as is until SetStage runs
		// again.
		nameLabel.text = (stage.state != State.Locked) 
            ? string.Format("{0}. {1}", Singleton<ExtraManager>.Inst.GetRomanIdById(stage.id), stage.alias)
            : "WAIT UPDATE!";
	}

	public void Refresh() {
		if (stage == null) {
			return ;
		}

		if (stage.state != prevState) {
			prevState = stage.state;

			switch (stage.state) {
				case State.Missed:
					// Resizing happens only when the sprite actually changes.
					if (image.sprite != missedSprite) {
						image.sprite = missedSprite;
						image.SetNativeSize();
					}
					break;
				case State.Locked:
					if (image.sprite != lockedSprite) {
						image.sprite = lockedSprite;
						image.SetNativeSize();
					}
					break;
				case State.Available:
					if (image.sprite != defaultSprite) {
						image.sprite = defaultSprite;
						image.SetNativeSize();
					}
					break;
				// Completed keeps whatever sprite was shown before.
				case State.Completed:
					break;
			}
		}
	}

	public void OnClick() {
        Singleton<GUIManager>.Inst.controller.stages.OnClickStage(stage);
    }

	public void OnPointerDownEvent() {
	}

	public void OnPointerUpEvent() {
	}

	public void OnPointerClickEvent() {
		OnClick();
	}
		
}
