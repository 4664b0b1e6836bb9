/*
 * Provides a password keypad panel. A KeyboardButton loads a password and a success event through
 * Reset and Set, then Show animates the panel out from the button. Press writes digits over '-'
 * placeholders in the dial. The last digit triggers a comparison: an error blinks and clears the
 * dial, while success tints it and hides the panel. OnHidded invokes onSuccess only after the hide
 * animation ends. The locked flag blocks input during every animation. The tweens are built once
 * in Awake and restarted as needed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Events;
using System.Text;
using DG.Tweening;

public class Keyboard : MonoBehaviour {

    public string password;
    private bool initialized = false;
    private bool locked = false;
    private bool success = false;
    private int index = 0;

    private KeyboardButton keyboardButton;

    private string emptyChar = "-";

    [Space(5)]
    public Transform keyboardGroup;
    public Text dial;
    public CanvasGroup canvasGroup;

    [Space(5)]
    public Color solutionColor;


    public bool isShowed {
        get {
            return gameObject.activeSelf;
        }
    }

    Vector2 startPos;
    Vector2 sceneIconPos;
    Vector3 sceneIconScale;
    Color dialDefaultColor;

    Tween pressTween;
    Tween errorTween;
    Tween successTween;

    /// <summary>
    /// Every write restarts pressTween, so each change blinks the dial. Awake must have run first,
    /// because pressTween is created there.
    /// </summary>
    private string DialValue {
        get {
            return dial.text;
        }
        set {
            dial.text = value;
            pressTween.Restart(true);
        }
    }

    [Space(5)]
    public AudioSource clickAudio;
    public AudioSource errorAudio;
    public AudioSource successAudio;
    public AudioSource showAudio;
    public AudioSource fadeInAudio;
    public AudioSource fadeOutAudio;

    [Space(5)]
    public UnityEvent onSuccess = new UnityEvent();

    public void Awake() {

        dialDefaultColor = dial.color;

        startPos = keyboardGroup.GetComponent<RectTransform>().anchoredPosition;

        // AutoKill is off so that these tweens survive completion and can be restarted many times.
        // The pauses at 675 keep them from playing in Awake.
        pressTween = DOTween.Sequence()
            .Join(dial.DOFade(0, 0f))
            .Append(dial.DOFade(1, 0).SetDelay(0.05f))          
            .SetAutoKill(false);

        // Three 0.1s blinks, 0.3s in total, show a wrong code. After them the dial clears and
        // input unlocks.
        errorTween = DOTween.Sequence()
            .Append(dial.DOFade(0, 0.05f))
            .Append(dial.DOFade(1, 0.05f))
            .Append(dial.DOFade(0, 0.05f))
            .Append(dial.DOFade(1, 0.05f))
            .Append(dial.DOFade(0, 0.05f))
            .Append(dial.DOFade(1, 0.05f))
            .SetAutoKill(false)
            .OnComplete(() =>
            {
                ClearDial();
                locked = false;
            });

        // After 0.05s, matching the press blink, the dial turns solutionColor. Half a second later
        // the panel hides.
        successTween = DOTween.Sequence()
            .PrependInterval(0.05f)
            .Append(dial.DOColor(solutionColor, 0))
            .AppendInterval(0.5f)
            .SetAutoKill(false)
            .OnComplete(Hide);

        pressTween.Pause();
        errorTween.Pause();
        successTween.Pause();
                        
        initialized = true;
    }

    void ClearDial()
    {
        // This resets the dial to one placeholder per password character, for example "----" for
        // "1234".
        index = 0;
        DialValue = string.Empty;
        FillEmptySymbolsToDial();
    }

    void FillEmptySymbolsToDial()
    {
        // count is the number of positions not yet typed. ClearDial always calls this with index
        // 0, so it fills the full length.
        int count = password.Length - index;
        StringBuilder builder = new StringBuilder(DialValue, password.Length);

        for (int i = 0; i < count; i++)
        {
            builder.Append(emptyChar);
        }

        DialValue = builder.ToString();
    }

    private void SetDialValueAt(int index, string value)
    {
        // This replaces one character in place. index must be less than the dial length, or Remove
        // throws.
        DialValue = new StringBuilder(DialValue).Remove(index, 1).Insert(index, value).ToString();
    }

    /// <summary>
    /// password and onSuccess are emptied here, so Set must follow, as KeyboardButton.ResetKeyboard
    /// does. The colour is restored only once Awake has recorded the default.
    /// </summary>
    public void Reset()
    {
        if (initialized)
        {
            dial.color = dialDefaultColor;
        }

        password = string.Empty;
        locked = false;
        onSuccess = null;
        success = false;
    }

    public void Set(string targetPassword, UnityEvent onSuccessEvent)
    {
        password = targetPassword;
        onSuccess = onSuccessEvent;
        ClearDial();
    }

    void Add(int digit)
    {
        // Example with password "123" and index 2: the digit goes into the last slot, index+1
        // equals 3, and CheckSuccess runs. On that final digit, the error or success sound plays
        // instead of the click.
        if(index + 1 <= password.Length)
        {
            SetDialValueAt(index, digit.ToString());
        }
        
        if(index + 1 == password.Length)
        {
            CheckSuccess();
        }
        else
        {
            clickAudio.Play();
        }

        // index can pass the end here, but CheckSuccess has already locked input, and an error
        // clears the dial back to index 0.
        index++;            
    }
    
    public void Backspace()
    {
        if (locked)
        {
            return;
        }

        // At index 0 there is nothing to step back over, so the first slot is just rewritten as a
        // placeholder.
        if (index > 0)
        {
            index--;
        }

        clickAudio.Play();

        SetDialValueAt(index, emptyChar);
    }

    public void Press(int value)
    {
        if(locked)
        {
            return;
        }

        Add(value);
    }

    void CheckSuccess()
    {
        // The whole dial string is compared. This works because by now every placeholder has been
        // replaced with a digit.
        if(DialValue == password)
        {
            OnSuccess();
        }
        else
        {
            OnError();
        }
    }

    #region SHOW/HIDE

    public void OnClickButtonHide()
    {
        // Closing is ignored while locked, which covers the show animation, the error blink,
        // success and hiding.
        if(locked)
        {
            return;
        }

        Hide();
    }

    /// <summary>
    /// The icon position and scale are kept so that Hide can shrink the panel back into the same
    /// spot. Input stays locked until OnShowed runs as the 0.5s scale tween ends.
    /// </summary>
    public void Show(KeyboardButton keyboardButton, Vector2 fromPos, Vector3 fromScale) {

        this.keyboardButton = keyboardButton;
        gameObject.SetActive(true);
        sceneIconPos = fromPos;
        sceneIconScale = fromScale;

        // Only a fully visible panel is snapped to 0 before fading. A panel already partly faded
        // continues from its current alpha.
        if(canvasGroup.alpha == 1)
        {
            canvasGroup.alpha = 0;
        }

        canvasGroup.DOFade(1, 0.3f).SetEase(Ease.InSine);

        keyboardGroup.localScale = sceneIconScale;
        ((RectTransform)keyboardGroup).anchoredPosition = sceneIconPos;

        keyboardGroup.DOScale(Vector3.one, 0.5f).SetEase(Ease.InSine).OnComplete(OnShowed);
        ((RectTransform)keyboardGroup).DOAnchorPos(startPos, 0.5f).SetEase(Ease.InCubic);

        canvasGroup.blocksRaycasts = true;

        locked = true;
        success = false;

        showAudio.Play();
        fadeInAudio.Play();
    }    

    public void Hide() {

        // The fade starts 0.2s late so that the panel shrinks first. locked stays true until the
        // next Show finishes.
        canvasGroup.DOFade(0, 0.3f).SetDelay(0.2f).SetEase(Ease.OutSine);
        keyboardGroup.DOScale(sceneIconScale, 0.5f).SetEase(Ease.OutSine).OnComplete(OnHidded);
        ((RectTransform)keyboardGroup).DOAnchorPos(sceneIconPos, 0.5f).SetEase(Ease.OutCubic);

        locked = true;
      
        fadeOutAudio.Play();
    }

    /// <summary>
    /// This skips OnHidded, so onSuccess is not invoked and locked is left as it is.
    /// </summary>
    public void HideForced()
    {
        if(!gameObject.activeSelf)
        {
            return;
        }

        canvasGroup.blocksRaycasts = false;

        canvasGroup.DOFade(0, 0.3f).SetEase(Ease.OutSine).OnComplete(delegate() {
            gameObject.SetActive(false);
        });
    }

    public void OnShowed() {
        locked = false;
    }

    public void OnHidded() {
        canvasGroup.blocksRaycasts = false;
        gameObject.SetActive(false);

        // onSuccess fires only after a correct code, and only once the panel is fully hidden.
        if(success)
        {
            onSuccess.Invoke();
        }
    }

    #endregion

    #region OTHER
    void OnError()
    {
        Log.log("[Keyboard] OnError: {0}", DialValue);

        errorAudio.Play();

        errorTween.Restart(true);
        locked = true;
    }

    void OnSuccess()
    {
        Log.log("[Keyboard] OnSuccess: {0}", DialValue);

        successAudio.Play();

        successTween.Restart(true);
        locked = true;

        success = true;

        // The button that opened the keypad stops taking touches, so a solved code cannot be
        // entered again.
        keyboardButton.DisableTouch();
    }
    #endregion
}
