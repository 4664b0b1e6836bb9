/*
 * Fronts ad display: each request maps an ad type to a concrete ad name through the aggregator,
 * then forwards that name to the controller, which also receives the lifecycle and pause events.
 */
using UnityEngine;

public class AdsManager : Singleton<AdsManager> {

	private AdsAggregator aggregator;
	private AdsController controller;

	/// <summary>
	/// Both helpers are built here so they exist before Start calls into the controller.
	/// </summary>
	public void Awake(){
		aggregator = new AdsAggregator ();
		controller = new AdsController ();
		controller.Awake ();
	}

	public void Start(){
		controller.Start ();
	}

	public bool ShowAd(AdType adType){
		AdName adName = aggregator.GetTargetAd (adType);
		return controller.ShowAd (adName);
	}

	public void FetchAd(AdType adType){
		AdName adName = aggregator.GetTargetAd (adType);
		controller.FetchAd(adName);
	}

	public bool IsAdAvailable(AdType adType){
		AdName adName = aggregator.GetTargetAd (adType);
		return controller.IsAdAvailable (adName);
	}

	public void OnApplicationPause(bool pauseStatus){
		controller.OnApplicationPause (pauseStatus);
	}
}
