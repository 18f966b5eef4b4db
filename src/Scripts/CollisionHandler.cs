using System;
using UnityEngine;

/* CollisionHandler - passes the physics messages of its game object on as events. */
public class CollisionHandler : MonoBehaviour
{
    public event Action<Collision2D> collisionEnter;
    public event Action<Collision2D> collisionExit;
    public event Action<Collider2D> triggerEnter;
    public event Action<Collider2D> triggerStay;
    public event Action<Collider2D> triggerExit;

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collisionEnter != null)
        {
            collisionEnter(collision);
        }
    }

    public void OnCollisionExit2D(Collision2D collision)
    {
        if (collisionExit != null)
        {
            collisionExit(collision);
        }
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (triggerEnter != null)
        {
            triggerEnter(collider);
        }
    }

    public void OnTriggerStay2D(Collider2D collider)
    {
        if (triggerStay != null)
        {
            triggerStay(collider);
        }
    }

    public void OnTriggerExit2D(Collider2D collider)
    {
        if (triggerExit != null)
        {
            triggerExit(collider);
        }
    }
}
