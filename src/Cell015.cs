using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// A pipe tile with four sides, indexed 0 to 3 and stepping a quarter turn per index. nearCells is
/// indexed by screen side, while directions is indexed by the item's own unrotated side.
/// </summary>
public class Cell015 : Element, IPointerDownHandler
{
    // Editor Variables
    public Element item; // The rotaded item (Image).
    public Cell015[] nearCells; // The cells witch this cell can push a water.
    [HideInInspector]
    public Sprite onSprite; // Sprite to set when water is here.
    [HideInInspector]
    public Sprite offSprite; // Sprite to set when water is no here.


    // Public Variables
    public bool isWater; // Water has this cell.
    public UnityAction onTouchAction;

    // Setting variables from editor
    [Tooltip("Directions of water outs to near cells (Setted from editor)")]
    public bool[] directions;
    [Tooltip("Item Rotation (Setted from editor)")]
    public int itemRotation;

    [Header("EditorOnly")]
    public int itemId;

    void Awake()
    {

    }

    // Push water to this cell
    public void PushWater()
    {
        // The flag is set before spreading, so a loop of pipes never calls back into a cell it
        // already filled.
        isWater = true;
        UpdateItemImage();

        PushWaterToNext();
    }

    void PushWaterToNext()
    {
        for (int i = 0; i < directions.Length; i++)
        {
            Cell015 nextCell = GetCell(i);

            // Water only passes where both pipes have an opening on their shared side; the
            // neighbour is checked on the reverse direction.
            if (nextCell && nextCell.GetCell(GetReverseDirection(i)) && !nextCell.isWater)
            {
                nextCell.PushWater();
            }
        }
    }

    int GetTrueDirection(int direction)
    {
        // Maps a screen side to the item's unrotated side. For example, with itemRotation 1 the
        // screen side 0 maps to item side 3.
        return Repeat(direction - itemRotation);
    }

    Cell015 GetCell(int direction)
    {
        int trueIndex = GetTrueDirection(direction);

        // Is not exist out connect in this direction
        if (!directions[trueIndex])
        {
            return null;
        }

        // A null entry means there is no neighbour on that side.
        return nearCells[direction];
    }
    public int GetReverseDirection(int direction)
    {
        return Repeat(direction + 2);
    }

    public int Repeat(int value)
    {
        // This only wraps values in the range -4 to 7, which is enough for the single steps used
        // here.
        if (value >= 4)
        {
            value -= 4;
        }
        else if (value < 0)
        {
            value += 4;
        }

        return value;
    }


    public void Rotate()
    {
        itemRotation = Repeat(itemRotation + 1); // Increate item rotation
        UpdateItemRotation();
    }

    public void UpdateItemRotation(bool forced = false)
    {
        // Each step is a quarter turn clockwise, since the Z rotation in the UI is negative; for
        // example, itemRotation 2 gives -180.
        float rotation = itemRotation * -90;
        if (forced)
        {
            item.rotation = rotation;
        }
        else
        {
            // Animate rotation
            item.rect.DOLocalRotate(new Vector3(0, 0, rotation), 0.2f).SetEase(Ease.OutSine);
        }
    }

    public void UpdateItemImage()
    {
        item.image.sprite = isWater ? onSprite : offSprite;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SFXManager.Inst.PlayGameSimpleHit();

        Rotate();
        // The puzzle's callback reflows all water after every turn.
        onTouchAction();
    }


}
