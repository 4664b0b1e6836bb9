/*
 * A movable item carrying the color id that cells and indicators read.
 */
using UnityEngine;

public class Item041 : Element
{
    public int colorId;
}
