/*
 * Owns the table of levels and the scene objects of the level being played, and drives level flow:
 * loading, showing, restarting, completing, skipping and leaving the game scene. Loading goes
 * through LevelResourcesManager, whose prefabs CreateLevel instantiates into a new container under
 * the level panel. During GoToNextLevel the outgoing level's objects are kept in prevLevelObjects
 * until OnLevelShowed destroys them. Most transitions show the loading panel, do their work in its
 * callback and then hide it. Analytics timed events bracket each level from creation to completion
 * or destruction.
 */
using System.Collections.Generic;
using Managers;
using UnityEngine;

public class LevelManager : Singleton< LevelManager > {
    /// <summary>
    /// Levels have ids 1 to 50 and are stored at index id - 1.
    /// </summary>
    const int levelsCount = 50;

    private Level[] levels;
    private Level curLevel = null;
    private LevelObjects curLevelObjects = null;
    /// <summary>
    /// Objects of the level being replaced, kept so the old level stays on screen until the new one
    /// is shown.
    /// </summary>
    private LevelObjects prevLevelObjects = null;

    /// <summary>
    /// Set when CheckAndGoToNextLevel started an interstitial; OnInterstitialAdsClosed advances
    /// only while it is set.
    /// </summary>
    bool isInterstitialAdsShowed = false;
    /// <summary>
    /// Limits the unlock check in InitLevels to the first locked level past level 1.
    /// </summary>
    bool isNewLevelsHasCheckedToUnlock = false;

    public Level[] Levels {
        get { return levels; }
    }

    public LevelController LevelController {
        get { return curLevelObjects != null ? curLevelObjects.levelController : null; }
    }

    public Level CurLevel {
        get { return curLevel; }
    }



    // --- UNITY ---

    public void Awake() {
        InitLevels();
    }



    // --- API ---

    private void InitLevels() {
        // Each Level reads its saved state as it is built, and levels are filled in order, so the
        // previous level is already in the array when the check below looks it up.
        levels = new Level[levelsCount];

        for(int i = 0; i < levelsCount; i++) {
            Level level = new Level(i + 1);

            level.ReadState();
            levels[i] = level;

            // Only the first locked level beyond level 1 is checked, and it is unlocked when the
            // level before it is at least Completed. Example: levels 1 to 3 completed and level 4
            // locked, so at i = 3 level 4 is unlocked and later locked levels stay as they are.
            if( !isNewLevelsHasCheckedToUnlock && level.state == State.Locked && level.id > 1 ) {
                isNewLevelsHasCheckedToUnlock = true;

                Level prevLevel = GetLevel(level.id - 1);
                if(prevLevel.state >= State.Completed) {
                    level.Unlock();
                    Log.tag("LevelManager", "New Level ({0}) has been unlocked", level.idStr);
                }
            }
        }
    }

    public Level GetLevel(int id) {
        // Ids are 1-based; an id above Config.LevelsCount gives null, as when asking for the level
        // after the last one.
        return id <= Config.LevelsCount ? levels[id - 1] : null;
    }

    public void OnLevelShowed(bool workWithResources) {

        // Only the next-level path passes true; a restart has already destroyed its own objects
        // before rebuilding.
        if(workWithResources && prevLevelObjects != null) {
            DestroyPrevLevel();
        }

        // Syncs both GUI stage views with the stage holding the current level.
        Stage stage = Singleton<StagesManager>.Inst.GetStageByLevelId(curLevel.id);
        Singleton<GUIManager>.Inst.controller.stages.SetCurStage(stage);
        Singleton<GUIManager>.Inst.controller.levels.SetCurrentStage(stage);

        Singleton<PrefsManager>.Inst.SetContinueLevelId(curLevel.id);
        curLevelObjects.levelController.OnLevelShowed();
    }

    public void OnLevelCompleted() {
        // Analytics are logged on every completion, including replays of levels already finished.
        string levelId = curLevel != null ? curLevel.idShortStr : "null";

        Singleton<AnalyticsManager>.Inst.EndLogEvent("ActiveLevel_" + levelId);
        Singleton<AnalyticsManager>.Inst.LogEvent("Level_Complete", "id", levelId);
        Singleton<AnalyticsManager>.Inst.LogEvent("Level_End", "id", levelId);

        // Unlocking happens only the first time a level is completed; replaying it changes no
        // saved state.
        if(curLevel.state != State.Completed) {
            curLevel.Complete();

            Level nextLevel = GetLevel(curLevel.id + 1);
            if(nextLevel != null) {
                if(nextLevel.state < State.Unlocked) {
                    nextLevel.Unlock();
                }

                // An id that is a multiple of Const.levelsPerStageCount ends a stage here, so the
                // next level's stage is unlocked too; with a count of 10, completing level 10
                // unlocks the stage holding level 11.
                if( curLevel.id % Const.levelsPerStageCount == 0 ) {
                    Stage nextStage = Singleton<StagesManager>.Inst.GetStageByLevelId(nextLevel.id);
                    if(nextStage.state < State.Unlocked) {
                        nextStage.Unlock();
                    }
                }

            }

        }
    }

    public void RestartLevel() {
        if(curLevel != null) {
            // Runs once the loading panel is shown. It keeps the Level before DestroyCurLevel
            // nulls curLevel, then rebuilds from the prefabs LevelResourcesManager still holds,
            // without loading again.
            CallbackAction callback = () => {
                Level level = curLevel;

                DestroyCurLevel();
                CreateLevel(level);

                Singleton<GUIManager>.Inst.controller.gameScene.OnLevelRestarted();
                this.OnLevelShowed(false);
                Singleton<GUIManager>.Inst.controller.loadingPanel.Hide(null, true);
            };

            Singleton<GUIManager>.Inst.controller.loadingPanel.Show(callback, false);
        }
    }

    public void SkipLevel() {
        Singleton<AnalyticsManager>.Inst.LogEvent("Level_Skip", "src", curLevel.idShortStr);

        Level nextLevel = GetLevel(curLevel.id + 1);
        // An already unlocked next level is entered directly, while a locked one needs a rewarded
        // video, or a message is shown when none is available. With no next level,
        // CheckAndGoToNextLevel closes the game scene.
        if(nextLevel != null && nextLevel.state < State.Unlocked) {

            // Open ad.
            if(IsAdsToSkipLevelAvailable()) {
                Singleton<DialogManager>.Inst.ShowDialog( "Watch a Video?", "After watching the video - will be open the next level", ShowAdsToSkipLevel );
            }
            else {
                Singleton<DialogManager>.Inst.ShowDialog("Video Ads is not available!", "Please try again later or check your internet connection");
            }

        }
        else {
            CheckAndGoToNextLevel();
        }
        
        // Runs on every branch, after any dialog has been requested.
        Singleton<GUIManager>.Inst.controller.gameScene.guiPanel.pauseMenu.CheckForHide();
    }

    public bool IsAdsToSkipLevelAvailable() {
        // The editor always reports an ad, and ShowAdsToSkipLevel then simulates a successful view
        // there.
        if( Const.isEditor ) {
            return true;
        }

        if( Singleton<AdsManager>.Inst.IsAdAvailable(AdType.RewardedVideo) ) {
            return true;
        }
        // Requests a rewarded video so that a later skip attempt may find one ready.
        Singleton<AdsManager>.Inst.FetchAd(AdType.RewardedVideo);
        return false;
    }

    public void ShowAdsToSkipLevel() {
        // The ad starts only once the loading panel is up; its result returns through
        // OnRewardedVideoAdsClosed, which either loads the next level or hides the panel.
        CallbackAction callback = () => {
            if(Const.isEditor) {
                OnRewardedVideoAdsClosed(true);
            }
            else {
                Singleton<AdsManager>.Inst.ShowAd(AdType.RewardedVideo);
            }
        };

        Singleton<GUIManager>.Inst.controller.loadingPanel.Show(callback, false);
    }

    public void OnRewardedVideoAdsClosed(bool success) {
        Log.tag( "LevelManager", "OnRewardedVideoAdsComplete: {0}", success );

        if(success) {
            GoToNextLevel();
        }
        else {
            Singleton<GUIManager>.Inst.controller.loadingPanel.Hide(null, true);
        }
    }

    public void OnInterstitialAdsClosed() {
        Log.tag("LevelManager", "OnInterstitialAdsClosed" );

        // Acts only for an interstitial started by CheckAndGoToNextLevel; clearing the flag first
        // stops a second close event from loading another level.
        if( isInterstitialAdsShowed ) {
            isInterstitialAdsShowed = false;
            GoToNextLevel();
        }
    }




    public void CheckAndGoToNextLevel() {
        Level nextLevel = GetLevel(curLevel.id + 1);

        if(nextLevel != null) {
            CallbackAction callback = () => {
                
                isInterstitialAdsShowed = false;
                // Interstitials are tried after levels above 6 whose id is a multiple of 4, for
                // example 8, 12 and 16; if ShowAd returns true, advancing waits for
                // OnInterstitialAdsClosed.
                if(curLevel.id > 6 && curLevel.id % 4 == 0 ) {
                    isInterstitialAdsShowed = Singleton<AdsManager>.Inst.ShowAd(AdType.Interstitial);
                }

                if(isInterstitialAdsShowed == false) {

                    // The rate dialog appears only after levels 15 and 41, and only when no
                    // interstitial was shown.
                    if(curLevel.id == 15 || curLevel.id == 41) {
                        Singleton<DialogManager>.Inst.ShowRateUsDialog(curLevel.name);
                    }

                    GoToNextLevel();
                }
            };

            Singleton<GUIManager>.Inst.controller.loadingPanel.Show(callback, false);
        }
        else {
            // Past the last level, the game scene closes and shows the rate dialog.
            CloseGameScene(true);
        }
    }



    // --- Next Level Loading

    public void GoToNextLevel() {
        Level nextLevel = GetLevel(curLevel.id + 1);
        // Repeats the unlocking from OnLevelCompleted for paths that reach here without completing
        // the level, such as skipping by rewarded video.
        if(nextLevel.state < State.Unlocked) {
            nextLevel.Unlock();
        }
        if(curLevel.id % Const.levelsPerStageCount == 0) {
            Stage nextStage = Singleton<StagesManager>.Inst.GetStageByLevelId(nextLevel.id);

            if(nextStage.state < State.Unlocked) {
                nextStage.Unlock();
            }
        }

        // Empties the inventory, then keeps the current objects as previous so they stay visible
        // while the next level loads; OnLevelShowed(true) destroys them after the new level is
        // created.
        ResetGameObjects();
        prevLevelObjects = curLevelObjects;

        LoadLevel(nextLevel, () => {
            Singleton<GUIManager>.Inst.controller.gameScene.OnLevelChanged();
            this.OnLevelShowed(true);
        });

        // The sound plays when loading starts, not when it finishes.
        SFXManager.Inst.PlayLevelChange();
    }

    public void PreloadLevel(int levelId) {
        Level level = GetLevel(levelId);

        if(level != null) {
            // Only loads the prefabs and creates nothing; a later load of another level replaces
            // them.
            StartCoroutine( Singleton<LevelResourcesManager>.Inst.LoadLevelSmart(level) );
        }
        else {
            Log.warning(string.Format("[LevelManager] PreloadLevel: {0} - is NULL!", levelId));
        }
    }

    public void LoadLevel(int levelId, System.Action callback = null) {
        LoadLevel(GetLevel(levelId), callback);
    }

    public void LoadLevel(Level level, System.Action callback = null) {
        // Runs once LevelResourcesManager has loaded the prefabs: it creates the level, runs the
        // caller's callback and then hides the loading panel.
        CallbackAction loadingCompleteCallback = () => {
            CreateLevel(level);
            if(callback != null) {
                callback();
                Log.tag("LevelManager", "Callback() on LoadLevel complete (from loading... state) | Level: {0}", level.id);
            }
            Singleton<GUIManager>.Inst.controller.loadingPanel.Hide(null, true);
        };

        // LoadLevelSmart waits for any load in progress, so overlapping calls run one after
        // another.
        StartCoroutine( Singleton<LevelResourcesManager>.Inst.LoadLevelSmart(level, loadingCompleteCallback) );
    }



    // --- Create Level - 

    private void CreateLevel(Level targetLevel) {
        Log.tag("LevelManager", "CreateAndCollectLevel() Begin; level: {0}", targetLevel.idStr);
        // Uses whatever prefabs the last LoadLevelSmart left, so a load must have finished before
        // this runs.
        var levelPrefabs = Singleton<LevelResourcesManager>.Inst.levelPrefabs;

        // Instantiate level prefab and exit prefab only.
        GameObject levelObj = Instantiate(levelPrefabs.levelPrefab);
        GameObject exitObj = Instantiate(levelPrefabs.exitPrefab);
        levelObj.name = levelPrefabs.levelPrefab.name;
        exitObj.name = levelPrefabs.exitPrefab.name;


        // Begin collect level objects.
        Transform levelPanelContainer = Singleton<GUIManager>.Inst.controller.gameScene.levelPanelController.levelContainer;

        // A fresh RectTransform container wraps the level, so destroying it later removes the
        // level and its exit together.
        Transform levelContainer = new GameObject(levelObj.name, typeof(RectTransform)).transform;
        // Passing false keeps the container's local layout values instead of preserving its world
        // position.
        levelContainer.SetParent(levelPanelContainer, false);


        curLevelObjects = CollectLevelObjects(levelObj, exitObj, levelContainer.gameObject);
        // Runs after collection, so images in both the level and the exit are included.
        Singleton<GameManager>.Inst.imageMaterialHack.UpdateImagesInParent(levelContainer.gameObject);


        // Set current level name.
        curLevel = targetLevel;
        Singleton<GUIManager>.Inst.controller.gameScene.guiPanel.SetLevelNumber(curLevel.idShortStr);

        // Analytics Level Start.
        Singleton<AnalyticsManager>.Inst.LogEvent("Level_Play", "id", curLevel.idShortStr);
        // This timed event is ended in OnLevelCompleted and in DestroyLevel.
        Singleton<AnalyticsManager>.Inst.BeginLogEvent("ActiveLevel_" + curLevel.idShortStr);
    }
    
    private LevelObjects CollectLevelObjects(GameObject level, GameObject exit, GameObject container) {
        level.transform.SetParent(container.transform, false);
        // The exit becomes a child of the level, so it lives in the same container and is
        // destroyed with it.
        exit.transform.SetParent(level.transform, false);

        LevelController levelController = level.GetComponent<LevelController>();
        ExitController exitController = exit.GetComponent<ExitController>();

        levelController.exitController = exitController;

        exitController.levelId = levelController.levelId;
        // Moves the exit to the door's current sibling position; when the door is also a direct
        // child of the level, the door shifts one place later and is drawn after the exit.
        exit.transform.SetSiblingIndex(levelController.doorController.transform.GetSiblingIndex());

        level.SetActive(true);

        exitController.Hide();

        return new LevelObjects(levelController, exitController, container);
    }



    // --- Destroy Level
    
    public void DestroyPrevLevel() {
        DestroyLevel(prevLevelObjects);
        prevLevelObjects = null;
    }

    public void DestroyCurLevel() {
        DestroyLevel(curLevelObjects);
        curLevelObjects = null;
        // Also clears curLevel, so RestartLevel must capture the Level before calling this.
        curLevel = null;
    }


    public void DestroyLevel(LevelObjects levelObjects) {
        // The analytics id comes from the LevelController's own id, so this also works for the
        // previous level after curLevel has moved on.
        string levelId = Singleton<ExtraManager>.Inst.GetLevelIdShortStrById(levelObjects.levelController.levelId);
        
        Singleton<AnalyticsManager>.Inst.EndLogEvent("ActiveLevel_" + levelId);
        Singleton<AnalyticsManager>.Inst.LogEvent("Level_Destroy", "id", levelId);
        Singleton<AnalyticsManager>.Inst.LogEvent("Level_End", "id", levelId);

        ResetGameObjects();

        DestroyLevelContainer(levelObjects.container);
    }

    public void DestroyLevelContainer(GameObject levelContainer) {
        GameObject.DestroyObject(levelContainer);
    }

    private void ResetGameObjects() {
        Singleton<InventoryManager>.Inst.Reset();
    }



    // --- Close --- 

    public void CloseGameScene(bool fromLastLevel = false) {
        CallbackAction callback = () => {
            SceneManager.Inst.ChangeScene(typeof(LevelsScene));
            if(fromLastLevel) {
                Singleton<DialogManager>.Inst.ShowRateUsDialog("Scene_Game_LastLevel");
            }
            Singleton<GUIManager>.Inst.controller.loadingPanel.Hide(null, true);
        };

        Singleton<GUIManager>.Inst.controller.loadingPanel.Show(callback, false);
    }






    void CombineToParent(Transform parent, params Transform[] children) {
        // Transforms are gathered into a list first, because reparenting children while iterating
        // a transform would change the child list being walked; each given transform is moved with
        // its direct children, and deeper descendants move only along with their parents.
        List<Transform> allChildren = new List<Transform>();
        foreach(Transform child in children) {
            AddChildrenToList(allChildren, child);
        }
        foreach(Transform child in allChildren) {
            child.SetParent(parent, false);
        }
    }

    void AddChildrenToList(List<Transform> list, Transform parent) {
        list.Add(parent);
        foreach(Transform child in parent) {
            list.Add(child);
        }
    }


    // LevelObject

    public class LevelObjects {
        public LevelController levelController;
        public ExitController exitController;
        public GameObject container;

        public LevelObjects(LevelController levelController, ExitController exitController, GameObject container) {
            this.levelController = levelController;
            this.exitController = exitController;
            this.container = container;
        }
    }
}
