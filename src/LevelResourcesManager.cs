/*
 * Loads the prefabs for one level at a time from Resources and keeps them in levelPrefabs for
 * LevelManager to instantiate. LoadLevelSmart is a coroutine that serializes loads through
 * isLoading, drops the previous references and unloads unused assets. It then loads the exit and
 * the level prefab before running the callback. The exit prefab is loaded once and reused.
 */
using System.Collections;
using UnityEngine;

public class LevelResourcesManager : Singleton<LevelResourcesManager> {
    public LevelPrefabs levelPrefabs;

    /// <summary>
    /// Cached across loads; LevelPrefabs.Clear drops only its own reference, so this one stays
    /// loaded.
    /// </summary>
    GameObject exitPrefab;

    bool isLoading = false;


    public class LevelPrefabs {
        public int levelId;

        public GameObject levelPrefab;
        public GameObject exitPrefab;

        public LevelPrefabs(int levelId) {
            this.levelId = levelId;
        }

        public void Clear() {
            Log.tag("[LevelResourcesManager]", "Clear LevelPrefabs | levelId: {0}", levelId);

            levelPrefab = null;
            exitPrefab = null;
        }
    }



    #region Main API methods

    public IEnumerator LoadLevelSmart(Level targetLevel, CallbackAction callback = null) {
        // A second caller waits frame by frame until the running load ends, so two loads never
        // interleave.
        while(isLoading) {
            yield return null;
        }
        isLoading = true;

        if(levelPrefabs != null) {
            // References are cleared before UnloadUnusedAssets, so the old level's prefab can be
            // released if nothing else holds it.
            levelPrefabs.Clear();

            yield return UnloadLevels();
        }

        levelPrefabs = new LevelPrefabs(targetLevel.id);

        yield return StartCoroutine(LoadExit(( GameObject exitPrefabResult ) => {
            levelPrefabs.exitPrefab = exitPrefabResult;
        }));

        // The exit is loaded before the level, and both callbacks fill the new LevelPrefabs.
        yield return StartCoroutine(LoadLevel(targetLevel, ( GameObject levelPrefabResult ) => {
            levelPrefabs.levelPrefab = levelPrefabResult;
        }));

        // Waits one more frame and then the end of that frame before reporting completion.
        yield return null;
        yield return new WaitForEndOfFrame();


        isLoading = false;

        if(callback != null) {
            callback();
        }
    }

    #endregion


    #region Loading methods

    /// <summary>
    /// LoadLevel.
    /// </summary>
    /// <param name="targetLevel">Loading level.</param>
    /// <param name="result">Result: level prefab</param>
    IEnumerator LoadLevel(Level targetLevel, System.Action<GameObject> result) {
        string levelPrefabPath = string.Format("Levels/{0}", targetLevel.name);
        ResourceRequest levelPrefabRequest = Resources.LoadAsync<GameObject>(levelPrefabPath);
        yield return levelPrefabRequest;
        // The asset is null when no prefab exists at Levels/<name>, and that null is passed on to
        // the callback.
        GameObject levelPrefab = (GameObject)levelPrefabRequest.asset;
        result(levelPrefab);

        yield return true;
    }

    IEnumerator LoadExit(System.Action<GameObject> result) {
        if(!exitPrefab) {
            string exitPrefabPath = "ExitController";
            ResourceRequest exitObjectRequest = Resources.LoadAsync<GameObject>(exitPrefabPath);
            yield return exitObjectRequest;
            exitPrefab = (GameObject)exitObjectRequest.asset;
        }
        result(exitPrefab);
        yield return true;
    }

    #endregion


    #region Unloading methods

    public IEnumerator UnloadLevels() {
        yield return StartCoroutine(UnloadUnusedResources());

        yield return true;
    }

    public IEnumerator UnloadUnusedResources() {
        AsyncOperation operation = Resources.UnloadUnusedAssets();
        while(!operation.isDone) {
            yield return null;
        }
    }

    #endregion
}
