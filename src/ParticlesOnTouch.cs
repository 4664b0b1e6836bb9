/*
 * Moves a particle system to the latest touch and plays it while any touch lasts.
 */
using UnityEngine;

public class ParticlesOnTouch : MonoBehaviour
{
    public ParticleSystem particleSystem;

    private bool toPlay = false;
    private bool isPlayed = false;

    private Vector3 touchPos;

    void Update()
    {
        int touchCount = Input.touchCount;

        // On the first frame with a touch the effect is moved and armed. It starts playing on the
        // next frame and stops once no touches remain.
        if (!isPlayed)
        {
            if (touchCount > 0)
            {
                toPlay = true;
                isPlayed = true;

                SetPosition(touchCount);
            }
        }
        else
        {
            if (toPlay)
            {
                toPlay = false;
                particleSystem.Play();
            }

            if (touchCount <= 0)
            {
                isPlayed = false;
                particleSystem.Stop();
            }
            else
            {
                SetPosition(touchCount);
            }
        }
    }

    void SetPosition(int touchCount)
    {
        // Follows the touch with the highest index. The z value is kept so the effect stays at its
        // own depth.
        touchPos = Input.GetTouch(touchCount - 1).position;
        touchPos = Singleton<GUIManager>.Inst.camera.ScreenToWorldPoint(touchPos);
        touchPos.z = particleSystem.transform.position.z;

        particleSystem.transform.position = touchPos;
    }
}
