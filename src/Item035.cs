/*
 * An Element subclass that adds no members. Puzzle035 keeps these in its items array.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item035 : Element
{

}
