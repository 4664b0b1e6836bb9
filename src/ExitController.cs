/*
 * Shows the level exit and plays a fade-in plus an endless squash loop on its arrow. CheckForInit
 * builds those tweens once, from Awake or from Show, whichever comes first. Because Show calls it
 * before activating the object, the tweens exist even when Awake hasn't run yet.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ExitController : MonoBehaviour {
    public GameObject exit;

    public ExitTrigger exitTrigger;

    public Element arrow;
    private Tween arrowFadeTween;
    private Tween arrowLoopTween;

    public int levelId = 0;

    private bool isInit;

	private void Awake()
	{
		CheckForInit ();
    }

	private void CheckForInit()
	{
		if (!isInit) {
			isInit = true;
			arrow.image.SetAlpha(0f);
			arrowFadeTween = arrow.image.DOFade(1f, 0.6f).SetEase(Ease.OutSine).Pause();
			// From() starts at the squashed scale (1.1, 0.7) and eases back to the set scale, and
			// -1 loops repeat it forever.
			arrowLoopTween = arrow.rect.DOScale(new Vector3(1.1f, 0.7f, 1f), 0.7f).From().SetEase(Ease.InSine).SetLoops(-1, LoopType.Yoyo).Pause();
		}
	}

	public void Show()
	{
		CheckForInit ();
		this.gameObject.SetActive(true);
		exit.SetActive (true);
		PlayTweens ();
    }

    public void Hide() {
        exit.SetActive(false);
    }

    private void PlayTweens () {
		arrowFadeTween.Play ();
		arrowLoopTween.Play ();
    }
}
