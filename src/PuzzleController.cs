/*
 * Awake builds two paused, reusable DOTween sequences that animate puzzleObject's anchored
 * position, scale and canvas-group alpha. The show sequence tweens from each fromValue to the
 * current values; the hide sequence tweens to fromValue. PuzzleShow and PuzzleHide restart one
 * sequence and invoke their UnityEvents at once, not when the tween ends. onTweenShowedEvents and
 * onTweenHidedEvents fire on completion. The remaining methods forward completion events and sound
 * calls to SFXManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class PuzzleController : Element
{
	#region Variables Public
	public UnityEvent completeEvents; 
	public UnityEvent showEvents;
	public UnityEvent hideEvents;

	[Header("[Puzzle Tween Params]")]
	public Element puzzleObject;
	public PuzzleTweenParams posTweenParams;
	public PuzzleTweenParams scaleTweenParams;
	public PuzzleTweenParams fadeTweenParams;
	public UnityEvent onTweenShowedEvents;
	public UnityEvent onTweenHidedEvents;

	[System.Serializable]
	public class PuzzleTweenParams
	{
		/// <summary>
		/// When ignore is set, this property is left out of both sequences.
		/// </summary>
		public bool ignore;
		/// <summary>
		/// Position and scale use this whole vector; fade uses only x as the alpha.
		/// </summary>
		public Vector2 fromValue;
		public float duration = 0.5f;
		public Ease showEase = Ease.InSine;
		public Ease hideEase = Ease.OutSine;
	}
	#endregion
	#region Variables Private
    private Sequence showTween;
    private Sequence hideTween;
    #endregion

    #region MonoBehaviour Functions
    public virtual void Awake() {
		InitAnimations();
	}
	#endregion
	#region Functions Public
	public void InitAnimations(){
		showTween = DOTween.Sequence();
		hideTween = DOTween.Sequence();

		PuzzleTweenParams tweenPar = posTweenParams;
		if(!tweenPar.ignore){
			// From() makes the show tween start at fromValue and end at the value captured when
			// the sequence initialises below, so puzzleObject should be in its shown state at that
			// point.
			showTween.Join(puzzleObject.rect.DOAnchorPos( tweenPar.fromValue,tweenPar.duration,false).SetEase(tweenPar.showEase).From());
			hideTween.Join(puzzleObject.rect.DOAnchorPos( tweenPar.fromValue,tweenPar.duration,false).SetEase(tweenPar.hideEase));
		}
		tweenPar = scaleTweenParams;
		if(!tweenPar.ignore){
			showTween.Join(puzzleObject.rect.DOScale(tweenPar.fromValue,tweenPar.duration).SetEase(tweenPar.showEase).From());
			hideTween.Join(puzzleObject.rect.DOScale(tweenPar.fromValue,tweenPar.duration).SetEase(tweenPar.hideEase));
		}
		tweenPar = fadeTweenParams;
		if(!tweenPar.ignore){
			showTween.Join(puzzleObject.adapter.canvasGroup.DOFade(tweenPar.fromValue.x,tweenPar.duration).SetEase(tweenPar.showEase).From());
			hideTween.Join(puzzleObject.adapter.canvasGroup.DOFade(tweenPar.fromValue.x,tweenPar.duration).SetEase(tweenPar.hideEase));
		}

		showTween.OnComplete(onTweenShowedEvents.Invoke);
		hideTween.OnComplete(onTweenHidedEvents.Invoke);

		// Turning off auto-kill keeps both sequences alive after they finish, so Restart can
		// replay them any number of times.
		showTween.SetAutoKill(false);
		hideTween.SetAutoKill(false);

		// ForceInit captures start and end values now rather than on first play, and Pause stops
		// the new sequences from running straight away.
		showTween.ForceInit();
		hideTween.ForceInit();

		showTween.Pause();
		hideTween.Pause();
	}

	public void PuzzleShow(){
		showTween.Restart(true);
		showEvents.Invoke();
	}

	public void PuzzleHide(){
		hideTween.Restart(true);
		hideEvents.Invoke();
	}

	public void PuzzleComplete(){
		completeEvents.Invoke();
	}

	public void PuzzleCompleteDelayed(float delay){
		// Invoke finds the method by its name string, so renaming PuzzleComplete stops the delayed
		// call without a compile error.
		Invoke("PuzzleComplete", delay);
	}

	public void PlaySoundPuzzleFadeIn(){
		SFXManager.Inst.PlayPuzzleFadeIn();
	}

	public void PlaySoundPuzzleFadeOut(){
		SFXManager.Inst.PlayPuzzleFadeOut();
	}

	public void PlaySoundPuzzleSolution(){
		SFXManager.Inst.PlayPuzzleSolution();
	}

	public void PlaySoundPuzzleSolutionDelayed(float delay){
		SFXManager.Inst.PlayPuzzleSolutionDelayed(delay);
	}
	#endregion
}
