/*
 * Resets a list of GameObjects by calling Reset on the IReset component of each. The lookups are
 * cached once, in Awake or on the first Reset if that comes earlier.
 */
using UnityEngine;

public class Resetter : MonoBehaviour, IReset {

    [SerializeField]
    public GameObject[] objects;

    IReset[] resetList;

    public void Awake() {
        if (resetList == null)
            Init();
    }

    public void Init() {
        int count = objects.Length;
        resetList = new IReset[count];
        for (int i = 0; i < count; i++) {
            // An object with no IReset component leaves a null entry here.
            resetList[i] = objects[i].GetComponent<IReset>();
        }
    }

    public void Reset() {
        if (resetList == null)
            Init();

        foreach (IReset item in resetList) {
            item.Reset();
        }
    }
}
