/*
 * Switches between the four scene panels held by the GUI controller and keeps the previous and
 * current scene, each with a flag for whether it is in its active phase. ChangeScene(Type) turns
 * off UI input, hides the old scene, shows the target and moves the analytics timing from one
 * scene to the other. OnSceneHided and OnSceneShowed expect the type of the scene that finished.
 * They run OnHided or OnShowed at most once per change, and showing turns input back on. Awake
 * must run before any other member, because it caches the GUI controller they all use.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

using Norvaren;

namespace Managers
{
  public class SceneManager : Singleton<SceneManager>
  {
    private Scene prevScene;
    private Scene curScene;
    /// <summary>
    /// Set when the previous scene starts hiding and cleared once its hide notification is handled,
    /// so OnHided runs once.
    /// </summary>
    private bool isPrevSceneActive;
    /// <summary>
    /// Cleared on every change and set only when the show finishes outside edit mode; back-button
    /// forwarding depends on it.
    /// </summary>
    private bool isCurSceneActive;

    private GUIController gui;

    public Scene PrevScene
    {
      get { return prevScene; }
    }
    public Scene CurScene
    {
      get { return curScene; }
    }

    public Type PrevSceneType
    {
      get { return prevScene.GetType(); }
    }
    public Type CurSceneType
    {
      get { return curScene.GetType(); }
    }

    /// <summary>
    /// Reading checks only the first raycaster, so it needs at least one, while writing sets them
    /// all.
    /// </summary>
    private bool Touchable
    {
      get { return gui.graphicRaycasters[0].enabled; }
      set
      {
        for(int i = 0; i < gui.graphicRaycasters.Length; i++)
          gui.graphicRaycasters[i].enabled = value;
      }
    }



    private void Awake()
    {
      gui = GUIManager.Inst.controller;
    }


    #region ChangeScene by LevelId

    /// <summary>
    /// Shows the loading panel first; when it finishes, the level loads and its callback switches
    /// to the game scene.
    /// </summary>
    public void ChangeScene(int levelId)
    {
      Touchable = false;

      CallbackAction loadingFinished = () =>
      {
        LevelManager.Inst.LoadLevel(levelId, ()=>
        {
          SceneManager.Inst.ChangeScene(typeof(GameScene));
        });
        
      };

      GUIManager.Inst.controller.loadingPanel.Show(loadingFinished, false);
    }

    #endregion

    #region Logic

    public void ChangeScene(Type targetSceneType)
    {
      Touchable = false;
      // Cleared before the switch so back presses are not sent to a scene that is still showing.
      isCurSceneActive = false;

      //Если текущая сцена есть, то сохраняем ее как предыдущую
      if(curScene) {
        prevScene = curScene;
      }

      curScene = GetScene(targetSceneType);

      if(prevScene) {
        isPrevSceneActive = true;
        prevScene.Hide();
      }

      curScene.Show();
      
      if (prevScene)
      {
        // Analytics events are keyed by scene type, such as "ActiveScene_" followed by GameScene,
        // so ending the old one and beginning the new one time each scene's visit.
        AnalyticsManager.Inst.EndLogEvent("ActiveScene_" + prevScene.GetType());
      }
      AnalyticsManager.Inst.BeginLogEvent("ActiveScene_" + curScene.GetType());
    }

    

    public void OnSceneHided(Type sceneType) {
      Log.log( 
        "sceneType: "           + sceneType + 
        "\nprevScene: "         + (prevScene ? prevScene.GetType() as object : null) +
        "\nisPrevSceneActive: " + isPrevSceneActive
      );

      // Ignores hide notifications that come with no previous scene, for a different type, or
      // after this hide was already handled.
      if(!prevScene || sceneType != prevScene.GetType() || !isPrevSceneActive)
        return;

      isPrevSceneActive = false;
      prevScene.OnHided();
    }

    public void OnSceneShowed(Type sceneType) {
      // A repeated notification for a scene that is already active, or one for any other type, is
      // dropped.
      if(sceneType != curScene.GetType() || isCurSceneActive) return;

      // In edit mode input is still turned back on, but the scene is not marked active and gets no
      // OnShowed call.
      if(!Config.EditLevelMode) {
        isCurSceneActive = true;
        curScene.OnShowed();
      }
      Touchable = true;
    }

    public Scene GetScene(Type sceneType) {
      Scene scene;

      // Any type not listed falls back to the main menu panel.
      if (sceneType == typeof(MainMenuScene))
        scene = gui.mainMenu;
      else if (sceneType == typeof(StagesScene))
        scene = gui.stages;
      else if (sceneType == typeof(LevelsScene))
        scene = gui.levels;
      else if (sceneType == typeof(GameScene))
        scene = gui.gameScene;
      else 
        scene = gui.mainMenu;
      return scene;
    }

    #endregion

    public void OnBackButtonPressed() {
      // An open dialog takes the back press first; the scene gets it only after its show has
      // completed.
      if(gui.dialogController.IsActive()) {
        gui.dialogController.HidePanel();
      } else if(isCurSceneActive && curScene) {
        curScene.OnHardwareBackButtonPressed();
      }
    }
  }
}
