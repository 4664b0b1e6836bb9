/*
 * A puzzle item identified by an integer id that Cell039 compares.
 */
using UnityEngine;

public class Item039 : Element
{
    public int id;
    private void Awake()
    {
    }
}
