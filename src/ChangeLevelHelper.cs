/// <summary>
/// Moves the player to the next level after a level ends or is skipped, fitting ads and rate
/// prompts in between. A loading panel fade runs first, and its completion callback decides between
/// an interstitial, a rewarded video or a direct advance. The next level is unlocked and loaded
/// either at once or from the ad-closed handlers registered in the constructor. Analytics keys
/// record whether each ad type is showing and are set back to false when it closes.
/// </summary>
public class ChangeLevelHelper
{

    public ChangeLevelHelper()
    {
        // Interstitial and rewarded paths that actually show an ad advance only through these two
        // handlers.
        GameObjectSingleton<AdsManager>.Inst.SetAdsClosedCallbacks(OnInterstitialAdsClosed, OnRewardedVideoAdsClosed);
    }

    public void CheckActionsAndGoToNextLevel(Level curLevel)
    {
        CallbackAction fadeCompleteAction = delegate() 
        {
            GameObjectSingleton<GUIManager>.Inst.controller.gameScene.OnCallLevelChange();

            bool isInterstitialAdsShowed = false;

            // Interstitials start at level 8 and come on every fourth id: 8, 12 and 16 show one,
            // while 9 to 11 do not.
            if (curLevel.id >= 8 && (curLevel.id%4 == 0))
            {
                // The key is set to true before the attempt and flipped back if ShowAd reports
                // that nothing showed.
                GameObjectSingleton<AnalyticsManager>.Inst.SetKey("Ads_Interstitial_Showed", true.ToString());
                isInterstitialAdsShowed = GameObjectSingleton<AdsManager>.Inst.ShowAd(AdType.Interstitial);
                if (isInterstitialAdsShowed == false)
                {
                    GameObjectSingleton<AnalyticsManager>.Inst.SetKey("Ads_Interstitial_Showed", false.ToString());
                }
            }

            // When an interstitial did show, advancing is left to OnInterstitialAdsClosed;
            // otherwise the rate prompt check and the load happen here.
            if (isInterstitialAdsShowed == false)
            {
                // Neither 10 nor 22 is a multiple of 4, so these levels never also trigger an
                // interstitial.
                bool review = (curLevel.id == 10 || curLevel.id == 22);

                if (review)
                {
                    if (Const.IS_IOS)
                    {
                        GameObjectSingleton<DialogManager>.Inst.TryShowIOSNativeRateUsDialog(curLevel.name, true);
                    }
                    else
                    {
                        GameObjectSingleton<DialogManager>.Inst.ShowRateUsDialog(curLevel.name);
                    }
                }

                UnlockAndLoadAndGoToNextLevel(true);
            }
        };

        // Everything in the callback above runs only once the loading panel's show has completed.
        GameObjectSingleton<GUIManager>.Inst.controller.loadingPanel.Show(fadeCompleteAction, false);
    }
    
    private void UnlockAndLoadAndGoToNextLevel(bool hideLoadingPanelOnComplete)
    {
        // The target is the level LevelManager currently holds plus one, not the level passed to
        // the public callers.
        Level curLevel = GameObjectSingleton<LevelManager>.Inst.CurLevel;
        Level nextLevel = GameObjectSingleton<LevelManager>.Inst.GetLevel(curLevel.id + 1);

        // Only raises a lower state to unlocked; an already unlocked or higher state is left
        // untouched.
        if (nextLevel.state < LevelState.UNLOCK)
        {
            nextLevel.Unlock();
        }
        
        // Ids 1, 11, 21 and so on are handled as the first level of a stage, so that stage is
        // unlocked as well.
        if ((nextLevel.id % 10) == 1)
        {
            Stage stage = GameObjectSingleton<StagesManager>.Inst.GetStageByLevelId(nextLevel.id);
            if(stage.state < StageState.UNLOCK)
            {
                stage.Unlock();
            }
        }
        
        // On load the scene is told the level changed, then the panel is hidden if asked; every
        // caller here passes true.
        GameObjectSingleton<LevelManager>.Inst.LoadLevel(nextLevel, true,
            delegate {
                GameObjectSingleton<GUIManager>.Inst.controller.gameScene.OnLevelChanged();

                if (hideLoadingPanelOnComplete)
                {
                    GameObjectSingleton<GUIManager>.Inst.controller.loadingPanel.Hide(null);
                }
            }
        );
    }


    /// <summary>
    /// Try skip level. If ads are not available and is possible to skip level, do that, else - try show ads.
    /// </summary>
    /// <param name="levelToSkip">Level to skip.</param>
    public void TrySkipLevelByRewardedAds(Level levelToSkip)
    {
        // A free skip happens only when no rewarded ad is ready and the id is below 10; otherwise
        // the watch-video dialog opens, even for early levels.
        if (IsAdsToSkipLevelAvailable() == false && IsPossibleToSkipLevelWithoutRewardedVideo(levelToSkip))
        {
            CheckActionsAndGoToNextLevel(levelToSkip);
        }
        else
        {
            TryUnlockLevelByRewardAds(levelToSkip);
        }
    }

    private bool IsPossibleToSkipLevelWithoutRewardedVideo(Level levelToSkip)
    {
        // Levels with an id under 10 may be passed without watching a video.
        bool result = levelToSkip.id < 10 ? true : false;
        return result;
    }

    private void TryUnlockLevelByRewardAds(Level levelToSkip)
    {
        CallbackAction dialogConfirmedAction = delegate() {
            // Availability is checked again after the player confirms, since the ad may have
            // loaded or stayed unavailable in the meantime.
            if (IsAdsToSkipLevelAvailable())
            {
                TryShowRewardAds(levelToSkip);
            }
            else
            {
                GameObjectSingleton<DialogManager>.Inst.ShowDialog("dialog_unavailablevideoads_head", "dialog_unavailablevideoads_desc");
            }
        };

        GameObjectSingleton<DialogManager>.Inst.ShowDialog("dialog_watchvideoads_head", "dialog_watchvideoads_desc", dialogConfirmedAction);
    }

    private bool IsAdsToSkipLevelAvailable()
    {
        // In the editor the ad is reported as available without asking AdsManager.
        if (Const.IS_EDITOR)
        {
            bool resultInEditor = true;
            UnityEngine.Debug.Log("Editor: IsAdsToSkipLevelAvailable: " + resultInEditor);
            return resultInEditor;
        }

        bool result = GameObjectSingleton<AdsManager>.Inst.IsAdAvailable(AdType.RewardedVideo);

        // A missing ad starts a fetch so a later check may succeed, yet this call still returns
        // false.
        if (result == false)
        {
            GameObjectSingleton<AdsManager>.Inst.FetchAd(AdType.RewardedVideo);
        }
        else
        {
            return true;
        }

        return result;
    }

    private void TryShowRewardAds(Level levelToSkip)
    {
        CallbackAction fadeCompleteAction = delegate()
        {
            bool isRewardedVideoAdsShowed = GameObjectSingleton<AdsManager>.Inst.ShowAd(AdType.RewardedVideo);
            // In the editor the result is forced to true and OnRewardedVideoAdsClosed is called
            // directly at the end of this callback.
            if (Const.IS_EDITOR)
            {
                isRewardedVideoAdsShowed = true; // for editor!
            }

            GameObjectSingleton<AnalyticsManager>.Inst.SetKey("Ads_RewardedVideo_Showed", isRewardedVideoAdsShowed.ToString());

            // On a failed show, levels below 10 advance anyway; later levels get the unavailable
            // dialog, and the panel shown above is hidden.
            if (isRewardedVideoAdsShowed == false)
            {
                if (IsPossibleToSkipLevelWithoutRewardedVideo(levelToSkip))
                {
                    CheckActionsAndGoToNextLevel(levelToSkip);
                }
                else
                {
                    GameObjectSingleton<DialogManager>.Inst.ShowDialog("dialog_unavailablevideoads_head", "dialog_unavailablevideoads_desc");
                    GameObjectSingleton<GUIManager>.Inst.controller.loadingPanel.Hide(null);
                }
            }

            // for editor!
            if (Const.IS_EDITOR && isRewardedVideoAdsShowed)
            {
                bool resultInEditor = true;
                UnityEngine.Debug.Log("Editor: Ads RewardedVideo Completed: " + resultInEditor);
                OnRewardedVideoAdsClosed(resultInEditor);
            }
        };

        GameObjectSingleton<GUIManager>.Inst.controller.loadingPanel.Show(fadeCompleteAction, false);
    }

    public void OnRewardedVideoAdsClosed(bool success)
    {
        Log.tag("LevelManager", "OnRewardedVideoAdsComplete: {0}", success);
        // The showing key is reset whatever the outcome.
        GameObjectSingleton<AnalyticsManager>.Inst.SetKey("Ads_RewardedVideo_Showed", (false).ToString());

        // Only a completed video advances; otherwise the player stays on the current level with
        // the not-completed dialog.
        if (success)
        {
            GameObjectSingleton<GUIManager>.Inst.controller.gameScene.OnCallLevelChange();
            UnlockAndLoadAndGoToNextLevel(true);
        }
        else
        {
            GameObjectSingleton<GUIManager>.Inst.controller.loadingPanel.Hide(null);
            GameObjectSingleton<DialogManager>.Inst.ShowDialog("dialog_videoadsnotcompleted_head", "dialog_videoadsnotcompleted_desc");
        }
    }

    public void OnInterstitialAdsClosed()
    {
        Log.tag("LevelManager", "OnInterstitialAdsClosed");
        GameObjectSingleton<AnalyticsManager>.Inst.SetKey("Ads_Interstitial_Showed", (false).ToString());
        // No completion flag is checked here: closing the interstitial always leads on to the next
        // level.
        UnlockAndLoadAndGoToNextLevel(true);
    }

}
