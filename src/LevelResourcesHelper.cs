/*
 * Loads one level's prefab and the shared exit prefab asynchronously from Resources, holding just
 * one level's prefabs at a time. LoadLevelSmart skips the work when the held prefabs already match
 * the level, and otherwise runs LoadLevel on LevelManager's coroutine runner. LoadLevel clears the
 * old set, unloads unused assets, then fills a new LevelPrefabs. The isLoading flag makes
 * overlapping loads wait their turn, and GetLevelPrefaps hands the result out.
 */
using UnityEngine;
using System.Collections;

public class LevelResourcesHelper
{

    private LevelPrefabs levelPrefabs;
    /// <summary>
    /// Cached across levels and loaded only once; LevelPrefabs.Clear drops just its own copy of the
    /// reference.
    /// </summary>
    private GameObject exitPrefab;

    private bool isLoading = false;

    public LevelResourcesHelper()
    {
    }

    public IEnumerator LoadLevelSmart(Level targetLevel, CallbackAction onLevelLoadedAction = null)
    {
        // A load in progress has set levelPrefabs before its prefabs arrive, so it is waited for.
        while (isLoading)
        {
            yield return null;
        }

        bool isLevelLoaded = IsLevelPrefabsLoaded(targetLevel);

        if (isLevelLoaded == false)
        {
            yield return GameObjectSingleton<LevelManager>.Inst.StartCoroutine(LoadLevel(targetLevel));
        }
        else
        {
            Log.tag("LevelResourcesHelper.LoadLevelSmart()", "This level is already loaded | Level: {0}", targetLevel.id);
        }

        // Runs after the load, or right away when the level was already loaded.
        if (onLevelLoadedAction != null)
        {
            onLevelLoadedAction();
        }

        yield return new WaitForEndOfFrame();

        yield return null;
    }

    private IEnumerator LoadLevel(Level targetLevel)
    {
        while (isLoading)
        {
            yield return null;
        }

        isLoading = true;

        // Old references are dropped before UnloadUnusedAssets, so this helper no longer holds the
        // previous level's prefab during the unload.
        if (levelPrefabs != null)
        {
            levelPrefabs.Clear();
            yield return GameObjectSingleton<LevelManager>.Inst.StartCoroutine(UnloadUnusedResources());
        }

        levelPrefabs = new LevelPrefabs(targetLevel.id);

        // The exit prefab is loaded first and the level prefab second, each awaited in turn.
        yield return GameObjectSingleton<LevelManager>.Inst.StartCoroutine(LoadExitPrefab(delegate(GameObject exitPrefabResult)
        {
            levelPrefabs.exitPrefab = exitPrefabResult;
        }));

        yield return GameObjectSingleton<LevelManager>.Inst.StartCoroutine(LoadLevelPrefab(targetLevel, delegate(GameObject levelPrefabResult)
        {
            levelPrefabs.levelPrefab = levelPrefabResult;
        }));

        yield return new WaitForEndOfFrame();

        yield return null;

        // Cleared only after both prefabs are set and a frame has passed.
        isLoading = false;
    }

    private IEnumerator LoadLevelPrefab(Level targetLevel, System.Action<GameObject> result)
    {
        // For a level named Level5 the path is Levels/Level5; an asset not found gives a null
        // result.
        string levelPrefabPath = string.Format("Levels/{0}", targetLevel.name);

        var resourceRequest = Resources.LoadAsync<GameObject>(levelPrefabPath);
        yield return resourceRequest;
        var levelPrefab = (GameObject)resourceRequest.asset;
        result.Invoke(levelPrefab);
        yield return true;
    }

    private IEnumerator LoadExitPrefab(System.Action<GameObject> result)
    {
        // Unity's object bool check treats a never-loaded or destroyed prefab as missing.
        if (!exitPrefab)
        {
            string exitPrefabPath = "ExitController";

            var exitObjectRequest = Resources.LoadAsync<GameObject>(exitPrefabPath);
            yield return exitObjectRequest;
            exitPrefab = (GameObject)exitObjectRequest.asset;
        }

        result.Invoke(exitPrefab);
        yield return true;
    }

    public IEnumerator UnloadUnusedResources()
    {
        yield return new WaitForEndOfFrame();
        var operation = Resources.UnloadUnusedAssets();
        while (!operation.isDone)
        {
            yield return null;
        }
    }

    public bool IsLevelPrefabsLoaded(Level level)
    {
        // Matches by id only; a null levelPrefabs means nothing has been loaded yet.
        return (levelPrefabs != null) && (levelPrefabs.levelId == level.id);
    }

    public LevelPrefabs GetLevelPrefaps()
    {
        return levelPrefabs;
    }

    public class LevelPrefabs
    {
        public int levelId;
        public GameObject levelPrefab;
        public GameObject exitPrefab;

        public LevelPrefabs(int levelId)
        {
            this.levelId = levelId;
        }

        /// <summary>
        /// Drops the references so the unload in LoadLevel is not kept from freeing them.
        /// </summary>
        public void Clear()
        {
            Log.tag("[LevelResourcesHelper]", "Clear LevelPrefabs | levelId: {0}", levelId);
            levelPrefab = null;
            exitPrefab = null;
        }
    }
}
