/*
 * Holds scene references to the GUI panels, the scenes, the UI camera and the raycasters. Other
 * code reaches them through GUIManager.Inst.controller, as DialogBase does with dialogController.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIController : MonoBehaviour
{
	[Header("Panels")]
  public MenuPanel menuPanel;
  public BlockTouchPanel blockTouchPanel;
  public DialogController dialogController;
  public LoadingPanel loadingPanel;
  public RectTransform developPanel;
  public DebugPanel debugPanel;
  public AdsPanel adsPanel;
 
  [Header("Scenes")]
  public MainMenuScene mainMenu;
  public StagesScene stages;
  public LevelsScene levels;
  public GameScene gameScene;

	[Header("Other")]
  public Camera camera;
  public GraphicRaycaster[] graphicRaycasters;
}
