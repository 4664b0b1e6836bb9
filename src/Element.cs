/*
 * Base component for UI objects. It wraps the RectTransform with position and rotation accessors
 * and helpers for activity, sibling order, movement and fading. Audio, image, canvas group, touch
 * state and DOTween animations all come from adapter. Fades go through one fadeTween, killed
 * before any new fade. DORestart and DOPlayRelative build fresh tweens from a DOTweenAnimation's
 * settings and keep them in customTweens until killed. Several methods take plain strings or
 * floats, so they can be wired from UnityEvents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

[SelectionBaseAttribute]
public class Element : MonoBehaviour 
{
	#region Variables
	/// <summary>
	/// Show, Hide, FadeIn and FadeOut use this duration whenever they are passed 0.
	/// </summary>
	private const float defFadeDuration = 0.5f;

	/// <summary>
	/// Assigned outside this class. Most members read through it and throw when it is null.
	/// </summary>
	[HideInInspector]
	public S2DAdapter adapter;

	/// <summary>
	/// Killing the running fade before starting another keeps two tweens from driving the same
	/// alpha.
	/// </summary>
	private Tween fadeTween;

	/// <summary>
	/// Each tween is removed from the list in its OnKill, so the list holds only live tweens.
	/// </summary>
	private List<Tween> customTweens = new List<Tween>();
	#endregion

	#region Properties
	#region–2D
	public RectTransform rect
	{
		// The cast throws if the object has a plain Transform rather than a RectTransform.
		get{ return (RectTransform)transform; }
	}
	#endregion

	#region–2D
	public Vector2 pos
	{
		get { return rect.anchoredPosition; }
		set { rect.anchoredPosition = value; }
	}
	
	public float posX
	{
		get { return pos.x; }
		set { pos = new Vector2(value, pos.y); }
	}

	public float posY
	{
		get { return pos.y; }
		set { pos = new Vector2(pos.x, value); }
	}
	#endregion

	#region–3D
	public Vector3 worldPos
	{
		get { return transform.position; }
		set { transform.position = value; }
	}
	#endregion

	#region–2D
	public float rotation
	{
		get { return rect.localRotation.eulerAngles.z; }
		// Rebuilds the rotation from Euler angles, keeping x and y and replacing only z.
		set { Vector3 rot = rect.localRotation.eulerAngles; rot.z = value; rect.localRotation = Quaternion.Euler(rot); }
	}

	public float worldRotation
	{
		get { return rect.rotation.eulerAngles.z; }
		set { Vector3 rot = rect.rotation.eulerAngles; rot.z = value; rect.rotation = Quaternion.Euler(rot); }
	}
	#endregion

	#region–2D
	public AudioSource audio
	{
		get { return adapter.audio; }
	}
	#endregion

	#region–2D
	public Image image
	{
		get { return adapter.image; }
	}
	#endregion

	#region–2D
	public bool hasTouchableOrImage
	{
		get { return adapter.hasTouchable || adapter.image; }
	}
	#endregion

	#region–2D
	public bool touchable
	{
		// A Touchable component's flag takes priority, then the image's raycastTarget. With
		// neither, an error is logged and the getter returns false.
		get
		{
			if (adapter.hasTouchable)
				return adapter.touchable.touchable;

			if (adapter.image)
				return adapter.image.raycastTarget;

			Debug.LogError("[Element] Error: on get touchable");
			return false;
		}
		set
		{
			if (adapter.hasTouchable)
				adapter.touchable.touchable = value;
			else if (adapter.image)
				adapter.image.raycastTarget = value;
			else
				Debug.LogError("[Element] Error: on set touchable");
		}
	}

	public void EnableTouch()
	{
		touchable = true;
	}

	public void DisableTouch()
	{
		touchable = false;
	}
	#endregion

	#region Signs
	public bool isElement
	{
		get { return adapter.hasElement; }
	}

	public bool isTouchable
	{
		get { return adapter.hasTouchable; }
	}

	public bool isEntity
	{
		get { return adapter.hasEntity; }
	}

	public bool isItem
	{
		get { return adapter.hasItem; }
	}
	#endregion
	#endregion

	#region Activity
	public void ToggleEnableObject()
	{
		gameObject.SetActive(!gameObject.activeSelf);
	}

	public void EnableObject()
	{
		gameObject.SetActive(true);
	}

	public void DisableObject()
	{
		gameObject.SetActive(false);
	}
	#endregion

	#region Order
	public void SetIndex(int index)
	{
		transform.SetSiblingIndex(index);
	}

	public void SetIndexAsFirst()
	{
		transform.SetAsFirstSibling();
    }

	public void SetIndexAsLast()
	{
		transform.SetAsLastSibling();
    }
	#endregion

	#region Move
	/// <summary>
	/// Expects "x,y" and scales it by 30 × deltaTime, so "2,0" moves 60 units per second at any
	/// frame rate. Without a comma, Substring(0, -1) throws. Convert.ToSingle parses with the
	/// current culture.
	/// </summary>
	public void MoveDeltaTime(string delta)
	{
		var deltaTime = Time.deltaTime;

		var iSplit = delta.IndexOf(',');
		var x = Convert.ToSingle(delta.Substring(0, iSplit));
		var y = Convert.ToSingle(delta.Substring(iSplit + 1));

		var d = new Vector2(x, y) * deltaTime * 30f;

		Move(d);
	}

	public void Move(float deltaX, float deltaY)
	{
		Move(new Vector2(deltaX, deltaY));
	}

	public void Move(Vector2 delta)
	{
		rect.anchoredPosition += delta;
	}
	#endregion

	#region Set
	public void SetTransformValues(RectTransform targetRect)
	{
		rect.anchoredPosition = targetRect.anchoredPosition;
		rect.rotation = targetRect.rotation;
		rect.localScale = targetRect.localScale;
	}

	/// <summary>
	/// Uses the same "x,y" format as MoveDeltaTime, parsed the same way.
	/// </summary>
	public void SetPosition(string pos)
	{
		var i = pos.IndexOf(',');

		var x = Convert.ToSingle(pos.Substring(0, i));
		var y = Convert.ToSingle(pos.Substring(i + 1));

		SetPosition(x, y);
	}

	public void SetPosition(RectTransform targetRect)
	{
		SetPosition(targetRect.anchoredPosition);
	}

	public void SetWorldPosition(RectTransform targetRect)
	{
		// The cast drops z, so the world position set afterwards has z = 0.
		SetWorldPosition((Vector2)targetRect.position);
	}

	public void SetPosition(Value value)
	{
		SetPosition(value.Vector2);
	}

	/// <summary>
	/// Reads the current anchored position, so the other axis is kept.
	/// </summary>
	public void SetPositionX(float x)
	{
		var p = pos;
		p.x = x;
		SetPosition(p);
	}

	public void SetPositionY(float y)
	{
		var p = pos;
		p.y = y;
		SetPosition(p);
	}

	public void SetPosition(float x, float y)
	{
		SetPosition(new Vector2(x, y));
	}

	public void SetPosition(Vector2 pos)
	{
		this.rect.anchoredPosition = pos;
	}

	public void SetWorldPosition(Vector2 worldPos)
	{
		this.worldPos = worldPos;
	}
	#endregion

	#region Audio
	public void PlayAudio()
	{
		audio.Play();
	}

	public void PlayAudioDelayed(float delay)
	{
		audio.PlayDelayed(delay);
	}
	#endregion

	#region Image
	public void EnableImage()
	{
		adapter.image.enabled = true;
	}

	public void DisableImage()
	{
		adapter.image.enabled = false;
	}
	#endregion

	#region Show/Hide
	/// <summary>
	/// Invoke schedules by method name, reaching the parameterless private overload. That overload
	/// passes 0, so the default duration is used.
	/// </summary>
	public void ShowDelayed(float delay)
	{
		Invoke("ShowDelayed", delay);
	}

	public void HideDelayed(float delay)
	{
		Invoke("HideDelayed", delay);
	}

	private void ShowDelayed()
	{
		Show(0);
	}

	private void HideDelayed()
	{
		Hide(0);
	}

	/// <summary>
	/// The object is activated first, so it shows even after Hide's completion deactivated it.
	/// </summary>
	public void Show(float duration)
	{
		EnableObject();

		if (duration == 0)
			duration = defFadeDuration;

		FadeIn(duration);
	}

	public void Hide(float duration)
	{
		if (duration == 0)
			duration = defFadeDuration;

		// Killing does not run OnComplete, so an interrupted Hide never deactivates the object.
		if (fadeTween != null && fadeTween.IsActive())
			fadeTween.Kill();

		// Fades the canvas group when there is one, otherwise the image.
		if (adapter.canvasGroup)
			fadeTween = adapter.canvasGroup.DOFade(0f, duration).SetEase(Ease.OutSine).OnComplete(DisableObject);
		else
			fadeTween = adapter.image.DOFade(0f, duration).SetEase(Ease.OutSine).OnComplete(DisableObject);
	}

	public void FadeIn(float duration)
	{
		if (duration == 0)
			duration = defFadeDuration;

		// Alpha is reset to 0 only when it is fully opaque. At 0.4, for example, the fade runs
		// from 0.4 to 1.
		if (adapter.canvasGroup)
			{ if (adapter.canvasGroup.alpha == 1) adapter.canvasGroup.alpha = 0; }
		else
			{ if (adapter.image.color.a == 1) { var color = adapter.image.color; color.a = 0; adapter.image.color = color; } }

		if (fadeTween != null && fadeTween.IsActive())
			fadeTween.Kill();

		if (adapter.canvasGroup)
			fadeTween = adapter.canvasGroup.DOFade(1f, duration).SetEase(Ease.InSine);
		else
			fadeTween = adapter.image.DOFade(1f, duration).SetEase(Ease.InSine);
	}

	public void FadeOut(float duration)
	{
		if (duration == 0)
			duration = defFadeDuration;

		if (fadeTween != null && fadeTween.IsActive())
			fadeTween.Kill();

		if (adapter.canvasGroup)
			fadeTween = adapter.canvasGroup.DOFade(0f, duration).SetEase(Ease.OutSine);
		else
			fadeTween = adapter.image.DOFade(0f, duration).SetEase(Ease.OutSine);
	}

	/// <summary>
	/// Does nothing when the adapter has no image, unlike SetImageAlpha.
	/// </summary>
	public void SetAlpha(float alpha)
	{
		if (adapter.image)
		{
			var color = adapter.image.color;
			color.a = alpha;
			adapter.image.color = color;
		}
	}

	public void SetImageAlpha(float value)
	{
		var color = adapter.image.color;
		color.a = value;
		adapter.image.color = color;
	}
	#endregion

	#region DOTween
	/// <summary>
	/// Rewinds every tween of the default animation, then plays those with the given id.
	/// </summary>
	public void DORewindAndPlayById(string id)
	{
		adapter.animation.DORewind();
		adapter.animation.DOPlayById(id);
    }

	public bool isCustomTweensPlaying()
	{
		return customTweens.Any(tween => tween.IsPlaying());
    }

	public void DORestart(string id)
	{
		var animation = GetAnimationById(id);
		DOPlayAnimation(animation);
    }

	public void DOPlayRelative(string id)
	{
		var animation = GetAnimationById(id);
		DOPlayAnimation(animation, true);
    }

	/// <summary>
	/// An empty or null id selects the adapter's default animation. Otherwise the first animation
	/// with a matching id is used, or null if none matches.
	/// </summary>
	private DOTweenAnimation GetAnimationById(string id)
	{
		DOTweenAnimation animation;
		if (string.IsNullOrEmpty(id))
			animation = adapter.animation;
		else
		{
			animation = null;
			foreach (var _animation in adapter.animations)
				if (_animation.id == id)
				{
					animation = _animation;
					break;
				}
		}

		return animation;
    }

	/// <summary>
	/// Builds a new tween on this transform from the animation's settings instead of replaying its
	/// own tween. Only the move, local move, rotate, local rotate and scale types produce one.
	/// Every other type plays nothing.
	/// </summary>
	private void DOPlayAnimation(DOTweenAnimation anim, bool relative = false)
	{
		Tween tween = null;
		switch (anim.animationType)
		{
		    case DOTweenAnimationType.None:
		        break;
		    case DOTweenAnimationType.Move:
		        tween = transform.DOMove(anim.endValueV3, anim.duration, anim.optionalBool0);
		        break;
		    case DOTweenAnimationType.LocalMove:
		        tween = transform.DOLocalMove(anim.endValueV3, anim.duration, anim.optionalBool0);
		        break;
		    case DOTweenAnimationType.Rotate:
		        tween = transform.DORotate(anim.endValueV3, anim.duration, anim.optionalRotationMode);
		        break;
		    case DOTweenAnimationType.LocalRotate:
		        tween = transform.DOLocalRotate(anim.endValueV3, anim.duration, anim.optionalRotationMode);
		        break;
		    case DOTweenAnimationType.Scale:
		        tween = transform.DOScale(anim.endValueV3, anim.duration);
		        break;
		    case DOTweenAnimationType.Color:
		        break;
		    case DOTweenAnimationType.Fade:
		        break;
		    case DOTweenAnimationType.Text:
		        break;
		}

		if (tween != null)
			SetTweenParams(tween, anim, relative);
    }

	private void SetTweenParams(Tween tween, DOTweenAnimation anim, bool forceRelative = false)
	{
		customTweens.Add(tween);
        // Auto-kill ends the tween on completion, and its OnKill takes it out of customTweens.
        tween.SetDelay(anim.delay).SetLoops(anim.loops, anim.loopType).SetAutoKill().OnKill(() => { customTweens.Remove(tween); tween = null; });

		// INTERNAL_Custom means the animation carries its own easing curve.
		if (anim.easeType == Ease.INTERNAL_Custom)
            tween.SetEase(anim.easeCurve);
		else
            tween.SetEase(anim.easeType);

		if (!string.IsNullOrEmpty(anim.id))
			tween.SetId((object)anim.id);
		
		// Relative is used when the caller forces it or the animation asks for it.
		tween.SetRelative(forceRelative || anim.isRelative);

		// Each callback is copied only when its has-flag is set and its event exists.
		if (anim.hasOnStart && anim.onStart != null)
			tween.OnStart(anim.onStart.Invoke);
		  
		if (anim.hasOnPlay && anim.onPlay != null)
			tween.OnPlay(anim.onPlay.Invoke);
		  
		if (anim.hasOnUpdate && anim.onUpdate != null)
			tween.OnUpdate(anim.onUpdate.Invoke);
		  
		if (anim.hasOnStepComplete && anim.onStepComplete != null)
			tween.OnStepComplete(anim.onStepComplete.Invoke);
		
		if (anim.hasOnComplete && anim.onComplete != null)
			tween.OnComplete(anim.onComplete.Invoke);
	}

	public void DOUnpause(string id)
	{
		// Looks up the DOTweenAnimation component carrying the id, then its tween with the same
		// id, and plays it.
		var animation = gameObject.GetComponents<DOTweenAnimation>().FirstOrDefault(a => a.id == id);
        var tween = animation.GetTweens().FirstOrDefault(t => (string)t.id == id);
		tween.Play();
    }
	#endregion

	#region DEBUG
	public void Print(string message) 
	{
		print(message);
	}
	#endregion
}
