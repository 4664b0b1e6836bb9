/*
 * Plays a list of steps as local move, rotate or scale tweens on its own transform using DOTween.
 * Steps live in three parallel lists indexed together, with count as the number of steps played;
 * add, remove and setCount keep the lists and count in step. One step plays as a lone tween, while
 * several play one after another in a looping sequence.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;

public class TweenSequenceBuilder : MonoBehaviour {
	public bool playAutomatically = true;
	public int loops = 1;
	public Ease ease = Ease.InOutSine;

	[HideInInspector]public List<Type> types = new List<Type>();
	[HideInInspector]public List<Vector3> values = new List<Vector3>();
	[HideInInspector]public List<float> durations = new List<float>();

	[Space(5)]
	public UnityEvent onComplete;

	[HideInInspector]
	public int count;

	private Sequence sequence;

	private void Awake(){
		if (playAutomatically) {
			Play ();
		}
	}

	public void Play(){
		if (count > 0) {
			// A single step is not wrapped in a sequence, so loops is not applied to it.
			if (count == 1) {
				getTween (types [0], values [0], durations [0])
					.SetEase (ease)
					.OnComplete (onComplete.Invoke);
			} else {
				sequence = DOTween.Sequence ()
					.SetLoops (loops);
				for (int i = 0; i < count;i++){
					sequence.Append (getTween (types [i], values [i], durations[i]).SetEase (ease)
					);
				}
				// Fires once, after all loops of the sequence finish.
				sequence.OnComplete (onComplete.Invoke);
			}
		}
	}

	/// <summary>
	/// value is a local position, local Euler angles or a scale depending on type; any other type
	/// yields null.
	/// </summary>
	private Tween getTween(Type type, Vector3 value, float duration){
		Tween tween;
		switch (type) {
		case Type.Move:
			tween = transform.DOLocalMove (value, duration, false);
			break;
		case Type.Rotate:
			tween = transform.DOLocalRotate (value, duration);
			break;
		case Type.Scale:
			tween = transform.DOScale (value, duration);
			break;
		default:
			tween = null;
			break;
		}
		return tween;
	}

	public void add(){
		count++;
		types.Add (Type.Move);
		values.Add(default(Vector3));
		durations.Add (0);
	}

	public void remove(int i){
		count--;
		types.RemoveAt (i);
		values.RemoveAt (i);
		durations.RemoveAt (i);
	}

	public void setCount(int count){
		this.count = count;
		if (types.Count != count) {
			// A negative countToAdd means the list is short. Example: 2 entries with count 5 gives
			// -3, and the loop adds 3 entries; shrinking keeps the first count entries in a new
			// list.
			int countToAdd = types.Count - count;
			if (countToAdd < 0) {
				for (int i = countToAdd; i < 0; i++) {
					types.Add (Type.Move);
				}
			} else {
				types = types.GetRange (0, count);
			}
		}
		if (values.Count != count) {
			int countToAdd = values.Count - count;
			if (countToAdd < 0) {
				for (int i = countToAdd; i < 0; i++) {
					values.Add (default(Vector3));
				}
			} else {
				values = values.GetRange (0, count);
			}
		}
		if (durations.Count != count) {
			int countToAdd = durations.Count - count;
			if (countToAdd < 0) {
				for (int i = countToAdd; i < 0; i++) {
					durations.Add (0);
				}
			} else {
				durations = durations.GetRange (0, count);
			}
		}
	}

	public enum Type{
		Move,
		Rotate,
		Scale
	}
}
