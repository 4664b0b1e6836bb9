/*
 * Base class for screens, whose show and hide steps and back-button handling are left to
 * subclasses.
 */
using UnityEngine;

namespace Norvaren
{
    public abstract class Scene : MonoBehaviour
    {
        public CanvasGroup canvasGroup;

        public bool Touchable
        {
            // Turns raycast blocking on the CanvasGroup on or off. The property is write-only.
            set { canvasGroup.blocksRaycasts = value; }
        }

        public abstract string GetSceneName();

        public abstract void Show();

        public abstract void Hide();

        public abstract void OnShowed();

        public abstract void OnHided();

        public abstract void OnHardwareBackButtonPressed();
    }
}
