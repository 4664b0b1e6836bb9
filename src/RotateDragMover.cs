/*
 * Moves moveElement along moveVector in proportion to the total rotation dragged since Awake, in
 * degrees. For example, 90 degrees of rotation with moveVector (1, 0) shifts the element 90 units
 * in x.
 */
using UnityEngine;

public class RotateDragMover : RotateDragObject {

    [Header("RotateDragMover")]
    public Element moveElement;
    public Vector2 moveVector;

    Vector2 elementStartPos;
    float prevRotation;

    float currentRotationValue;

    void Awake()
    {
        elementStartPos = moveElement.pos;
        prevRotation = rotation;

        onDragEvent.AddListener(OnAction);
    }

    public void OnAction()
    {
        // DeltaAngle wraps each step into -180..180, so crossing 0/360 adds 10 rather than -350,
        // and the running total can exceed one full turn.
        float deltaAngle = Mathf.DeltaAngle(prevRotation, rotation);
        currentRotationValue += deltaAngle;

        Vector2 newPos = new Vector2(currentRotationValue * moveVector.x, currentRotationValue * moveVector.y);

        moveElement.pos = elementStartPos + newPos;

        prevRotation = rotation;
    }
}
