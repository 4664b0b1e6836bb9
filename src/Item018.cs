/*
 * A draggable item that moves back to its start position whenever a drag ends unplaced, and that
 * can spin once Rotate is called. Awake caches the DragObject and start position, hides the image
 * and turns touch off, so the item stays invisible and inert until other code enables it. After a
 * return, touch is re-enabled only once the 0.3s move finishes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Item018 : Element
{
    public int id; // Identify the item
    public float rotationMultiplier; 

    [HideInInspector]
    public bool isPlaced;
    [HideInInspector]
    public DragObject dragObject;

    bool isRotating;
    float rotateSpeed;
    int rotateDirection;

    Vector2 startPos;

    void Awake()
    {
        dragObject = GetComponent<DragObject>();
        startPos = pos;

        dragObject.onEndDragEvent.AddListener(OnEndDragEvent);

        image.SetAlpha(0);
        touchable = false;
    }

    public void Reset()
    {
        isPlaced = false;
        rect.DOLocalMove(startPos, 0.3f).SetEase(Ease.OutSine).OnComplete(OnReseted);
    }

    void OnReseted()
    {
        touchable = true;
    }

    void OnEndDragEvent()
    {
        if (!isPlaced)
        {
            Reset();
        }
    }

    public void Rotate(int direction)
    {
        isRotating = true;
        rotateDirection = direction;
    }

    void Update()
    {
        if (isRotating)
        {
            // rotateSpeed ramps from 0 to 1 over about one second. After that, each frame turns
            // rotateDirection*rotationMultiplier degrees, so the spin rate follows the frame rate.
            if (rotateSpeed < 1)
            {
                rotateSpeed += Time.deltaTime; // Acceleration
                if (rotateSpeed > 1)
                {
                    rotateSpeed = 1;
                }
            }

            float rotationAmount = rotateSpeed * rotateDirection * rotationMultiplier;
            transform.Rotate(Vector3.forward, rotationAmount);
        }
    }

}
