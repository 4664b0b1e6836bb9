/*
 * Finds the CanvasGUI object in Awake and exposes its GUIController and that controller's camera
 * to other code.
 */
using UnityEngine;

public class GUIManager : Singleton< GUIManager > {
    public GUIController controller;
    public Camera camera;

    void Awake() {
        controller = GameObject.Find( "CanvasGUI" ).GetComponent< GUIController >();
        camera = controller.camera;
    }

}
