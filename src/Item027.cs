/*
 * Draggable physics item that reports drag start and end through its callbacks and lets its owner
 * toggle its mass and kinematic state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Item027 : Element , IBeginDragHandler, IEndDragHandler {

    public Rigidbody2D rigidbody2D;
    public DragRigidbody2D dragRigidbody2D;

    public UnityAction<Item027> OnBeginDragAction;
    public UnityAction<Item027> OnEndDragAction;

    float startRigidbodyMass;

    void Awake()
    {
        startRigidbodyMass = rigidbody2D.mass;
    }

    public void SetMass(bool value)
    {
        // Passing true sets a mass of 20; passing false restores the mass read in Awake.
        rigidbody2D.mass = value ? 20 : startRigidbodyMass;
    }

    public void SetKinematic(bool value)
    {
        rigidbody2D.isKinematic = value;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        OnBeginDragAction(this);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        OnEndDragAction(this);
    }
}
