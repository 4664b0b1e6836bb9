/*
 * Startup loading screen. It starts analytics, keeps its parent across scene loads, plays the
 * banner show on the third frame, loads scene index 1 when shown, and destroys its parent when
 * hidden.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
	public CanvasGroup loadingPanelGroup;
	public DOTweenAnimation loadingBgAnimation;
	public DOTweenAnimation loadingBannerAnimation;

	private int frame;

	private void Awake()
	{
		Singleton<AnalyticsManager>.Inst.Init();
		Singleton<AnalyticsManager>.Inst.BeginLogEvent("ActiveScene_Loading");
	}

	private void Start()
	{
		DontDestroyOnLoad(this.transform.parent);
	}

	public void Show()
	{
		loadingBannerAnimation.DOPlayById("Show");
	}

	public void Hide()
	{
		loadingBgAnimation.DOPlayById("Hide");
		loadingBannerAnimation.DOPlayById("Hide");
	}

	public void OnShowed()
	{
		SceneManager.LoadSceneAsync(1);
	}

	public void OnHided()
	{
		Destroy();
	}

	public void Destroy()
	{
		Destroy(this.transform.parent.gameObject);
	}

	private void Update()
	{
		// Counts frames 0 to 2 and calls Show once, at 2.
		if (frame < 3)
		{
			if (frame == 2)
			{
				Show();
			}
			frame++;
		}
	}
}
