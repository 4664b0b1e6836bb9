/*
 * Gives callers a Play method that starts the Animation component cached in Awake.
 */
using UnityEngine;

public class AnimationTriggers : MonoBehaviour {

	new Animation animation;

	void Awake()
	{
		animation = GetComponent<Animation>();
	}
	public void Play()
	{
		animation.Play();
	}
	
}
