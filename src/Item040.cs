/*
 * A toggle item with an id. Its image swaps between onSprite and the sprite it had at Awake, and
 * isOn records which of the two is shown.
 */
using UnityEngine;

public class Item040 : Element
{
    public int id;

    [Space]
    public Sprite onSprite;
    Sprite offSprite;

    [HideInInspector]
    public bool isOn;

    private void Awake()
    {
        offSprite = this.image.sprite;
    }

    public void Toggle()
    {
        if (!isOn)
        {
            this.On();
        }
        else
        {
            this.Off();
        }
    }

    public void On()
    {
        this.isOn = true;
        this.image.sprite = this.onSprite;
    }

    public void Off()
    {
        this.isOn = false;
        this.image.sprite = this.offSprite;
    }
}
