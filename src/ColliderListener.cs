/*
 * Invokes onAction when the configured target collides with this object or enters its trigger. It
 * can first disable this object's Collider2D so later contacts stop reaching it.
 */
using UnityEngine;
using UnityEngine.Events;

public class ColliderListener : MonoBehaviour
{
    public GameObject target;
    public bool disableAfterCollision = true;
    public UnityEvent onAction = new UnityEvent();

    public void OnCollision(GameObject collisionTarget)
    {
        // A null target never matches, because a collision always supplies a GameObject.
        if(target == collisionTarget)
        {
            if(disableAfterCollision)
            {
                GetComponent<Collider2D>().enabled = false;
            }
            onAction.Invoke();
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        OnCollision (collision.gameObject);
    }
    
    public void OnTriggerEnter2D(Collider2D collision)
    {
        OnCollision (collision.gameObject);
    }

}
