/*
 * Applies the Vector2 carried by a Value as a force on the assigned Rigidbody2D.
 */
using UnityEngine;

public class RigidbodyActions : MonoBehaviour
{
    public Rigidbody2D rigidbody2D;

    public void AddForce(Value value)
    {
        rigidbody2D.AddForce(value.Vector2);
    }
}
