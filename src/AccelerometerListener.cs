/*
 * Moves this object from device tilt, either by shifting a RectTransform's anchored position in
 * Update or by pushing a Rigidbody2D in FixedUpdate. Awake caches only the component that the
 * chosen action needs, so action must be set before Awake and left unchanged after it.
 */
using UnityEngine;

using Norvaren;

public class AccelerometerListener : MonoBehaviour
{
    public enum Action{
        None,
        Move,
        MoveRigidbody
    }

    public Action action;
    [Space(5)]
    public Norvaren.Bounds bounds;


    public float scale = 1;

    RectTransform rectTransform;
    Rigidbody2D rigidbody;
    float rigidbodyMultiplier;

    void Awake()
    {
        switch(action)
        {
            case Action.Move:
                rectTransform = GetComponent<RectTransform>();
                break;

            case Action.MoveRigidbody:
                rigidbody = GetComponent<Rigidbody2D>();
                // This cancels the fixedDeltaTime factor in FixedUpdate, so the force is
                // acceleration times scale times 0.5. For example, with fixedDeltaTime 0.02 the
                // multiplier is 25, and 0.02 times 25 gives 0.5.
                rigidbodyMultiplier = 1 / Time.fixedDeltaTime / 2;
                break;
        }
    }

    void Start()
    {
        
    }

    void Update()
    {    
        if(action == Action.Move)
        {
            // Scaling by deltaTime times 30 keeps the speed independent of frame rate. At 30 fps,
            // a tilt of 1 moves the object scale units per frame.
            Vector2 dist = GetAcceleration() * scale * Time.deltaTime * 30;

            Vector2 newPos = rectTransform.anchoredPosition + dist;

            // Clamping happens only when bounds tests true. The clamped position replaces the raw
            // one before it is written back.
            if(bounds)
            {
                newPos = bounds.ClampPos(newPos, false);
            }

            rectTransform.anchoredPosition = newPos;
        }
    }

    void FixedUpdate()
    {
        if(action == Action.MoveRigidbody)
        {
            Vector2 force = GetAcceleration() * scale * Time.fixedDeltaTime * rigidbodyMultiplier;

            rigidbody.AddForce(force);
        }
    }

    public Vector2 GetAcceleration()
    {
        // Input.acceleration is a Vector3, and the implicit conversion to Vector2 drops z.
        return Input.acceleration;
    }

    /// <summary>
    /// Maps the arrow keys to a vector whose axes are each -1, 0 or 1. Left wins over right, and up
    /// wins over down.
    /// </summary>
    public Vector2 GetDesktopAcceleration()
    {
        float force = 1;
        
        var v = new Vector2();

        if(Input.GetKey(KeyCode.LeftArrow))
        {
            v.x = -force;
        }
        else if(Input.GetKey(KeyCode.RightArrow))
        {
            v.x = force;
        }
        if(Input.GetKey(KeyCode.UpArrow))
        {
            v.y = force;
        }
        else if(Input.GetKey(KeyCode.DownArrow))
        {
            v.y = -force;
        }

        return v;
    }
}
