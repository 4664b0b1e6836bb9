/*
 * Holds an id; Cell017 accepts a dropped item only above a lower id.
 */
using UnityEngine;

public class Item017 : Element
{
    public int id;

    void Awake()
    {
        
    }
}
