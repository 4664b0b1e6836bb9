/*
 * Builds a level's scene objects from loaded prefabs and tears them down again, logging analytics
 * at both ends. CreateAndSetLevel instantiates the level and exit prefabs, parents them under a
 * fresh container in the level panel and wires the exit to the level controller. It hands back the
 * three as LevelObjects. DestroyLevel takes that same LevelObjects, logs duration and outcome,
 * destroys the container and nulls the caller's reference.
 */
using UnityEngine;

public class CreateAndDestroyLevelHelper
{

    public CreateAndDestroyLevelHelper()
    {
    }


    public void CreateAndSetLevel(Level targetLevel, LevelResourcesHelper.LevelPrefabs levelPrefabs, out LevelObjects createdLevelObjects)
    {
        GameObject levelObj = UnityEngine.Object.Instantiate(levelPrefabs.levelPrefab);
        GameObject exitObj = UnityEngine.Object.Instantiate(levelPrefabs.exitPrefab);

        // Instances take the prefab names, dropping the "(Clone)" suffix Unity adds, and the
        // container reuses the level name.
        levelObj.name = levelPrefabs.levelPrefab.name;
        exitObj.name = levelPrefabs.exitPrefab.name;

        GameObject levelContainerObject = CreateLevelContainer(levelObj, exitObj);
        createdLevelObjects = CollectAndInitLevelObjects(levelObj, exitObj, levelContainerObject);
        
        // Runs after the hierarchy is built, so every image under the container is included.
        GameObjectSingleton<GameManager>.Inst.imageMaterialHack.UpdateImagesInParent(createdLevelObjects.container);

        GameObjectSingleton<GUIManager>.Inst.controller.gameScene.guiPanel.SetLevelNumber(targetLevel.idShortStr);

        GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Level_Play", "id", targetLevel.idStr);
        // Starts a timed event that DestroyLevel ends under the same ActiveLevel_ name.
        GameObjectSingleton<AnalyticsManager>.Inst.BeginLogEvent("ActiveLevel_" + targetLevel.idStr);
        GameObjectSingleton<AnalyticsManager>.Inst.LogLevelStart(targetLevel.idLongStr);
        GameObjectSingleton<AnalyticsManager>.Inst.SetKey("Level_Active", targetLevel.idStr);
    }

    private GameObject CreateLevelContainer(GameObject level, GameObject exit)
    {
        Transform levelPanel = GameObjectSingleton<GUIManager>.Inst.controller.gameScene.levelPanelController.levelContainer;

        // The container gets a RectTransform to sit in the UI panel; SetParent with false keeps
        // local values rather than the world position.
        var levelContainer = new GameObject(level.name, typeof(RectTransform));
        levelContainer.transform.SetParent(levelPanel, false);
        level.transform.SetParent(levelContainer.transform, false);
        // The exit becomes a child of the level itself, not of the container, so it can be ordered
        // among the level's children.
        exit.transform.SetParent(level.transform, false);

        return levelContainer;
    }

    private LevelObjects CollectAndInitLevelObjects(GameObject level, GameObject exit, GameObject container)
    {
        LevelController levelController = level.GetComponent<LevelController>();
        ExitController exitController = exit.GetComponent<ExitController>();
        levelController.exitController = exitController;
        exitController.levelId = levelController.levelId;
        // The exit takes the door's sibling index, which moves the door and its later siblings one
        // step later in draw order.
        exit.transform.SetSiblingIndex(levelController.doorController.transform.GetSiblingIndex());

        level.SetActive(true);
        exitController.Hide();

        return new LevelObjects(levelController, exitController, container);
    }

    public void DestroyLevel(ref LevelObjects levelObjects)
    {
        LevelController levelController = levelObjects.levelController;
        // Analytics run only when a controller exists; the container is destroyed either way.
        if (levelController != null)
        {
            int levelId = levelController.levelId;
            string levelIdStr = levelId.ToString();
            string levelIdLongStr = GameObjectSingleton<ExtraManager>.Inst.GetLevelIdLongStrById(levelId);
            // The duration is computed once and feeds both the timed-event end and the level-end
            // logs.
            float levelDuration = levelController.CalculateLevelDuration();
            string levelDurationStr = levelDuration.ToString();

            GameObjectSingleton<AnalyticsManager>.Inst.EndLogEvent("ActiveLevel_" + levelIdStr, "duration", levelDurationStr);
            GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Level_End", "id", levelIdStr, "duration", levelDurationStr);
            GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Level_Destroy", "id", levelIdStr);
            GameObjectSingleton<AnalyticsManager>.Inst.LogLevelEnd(levelIdLongStr, levelObjects.levelController.IsSuccess, levelDuration);
        }

        GameObject levelContainer = levelObjects.container;
        DestroyLevelContainer(levelContainer);

        // Clears the caller's variable through ref, so it cannot reach the destroyed objects
        // afterwards.
        levelObjects = null;
    }

    private void DestroyLevelContainer(GameObject levelContainer)
    {
        // Unity destroys the object and its children at the end of the current frame, not
        // immediately.
        UnityEngine.Object.Destroy(levelContainer);
    }

    /// <summary>
    /// Holds the controllers and container of one created level, passed from CreateAndSetLevel to
    /// DestroyLevel.
    /// </summary>
    public class LevelObjects
    {
        public LevelController levelController;
        public ExitController exitController;
        public GameObject container;

        public LevelObjects(LevelController levelController, ExitController exitController, GameObject container)
        {
            this.levelController = levelController;
            this.exitController = exitController;

            this.container = container;
        }
    }

}
