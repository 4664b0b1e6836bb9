/*
 * Marks a puzzle item with an id that cells compare against.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Item036 : Element
{
    public int id;
}
