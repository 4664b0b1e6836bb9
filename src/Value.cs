/*
 * Stores one ValueStruct and exposes its fields as typed properties and small setter methods. It
 * can also trigger the Events component on the stored RectTransform, logging a warning when the
 * rect or its Events component is missing.
 */
using UnityEngine;


public class Value : MonoBehaviour {

    public ValueStruct value;

    public bool Bool {
        get{ return value.Bool; }
        // Inside a setter, value is the incoming argument, so the field has to be reached as
        // this.value.
        set{ this.value.Bool = value; }
    }

    public int Int {
        get{ return value.Int; }
        set{ this.value.Int = value; }
    }

    public float Float {
        get{ return value.Float; }
        set{ this.value.Float = value; }
    }

    public string String {
        get{ return value.String; }
        set{ this.value.String = value; }
    }

    public Vector2 Vector2 {
        get{ return value.Vector2; }
        set{ this.value.Vector2 = value; }
    }

    public RectTransform Rect {
        get{ return value.rect; }
        set{ this.value.rect = value; }
    }


    public void SetBool( bool value ) {
        this.value.Bool = value;
    }

    public void SetInt( int value ) {
        this.value.Int = value;
    }

    public void NextInt() {
        // Steps the stored integer by one without bounds.
        value.Int ++;
    }

    public void PrevInt() {
        value.Int --;
    }

    public void SetTransform( RectTransform rect ) {
        value.rect = rect;
    }

    public void ResetTransform() {
        value.rect = null;
    }

    /// <summary>
    /// Call OnAction of the Events component on the "rect" transform object.
    /// </summary>
    public void TransformEventsOnAction() {
        // Unity's bool conversion also treats a destroyed RectTransform as missing, so this branch
        // then logs the warning.
        if( value.rect ) {
            Events rectEvents = value.rect.GetComponent<Events>();
            if( rectEvents ) {
                rectEvents.OnAction();
            }
            else {
                Debug.LogWarning( "[Value] OnAction\nRect.Events == null !" );
            }
        }
        else {
            Debug.LogWarning( "[Value] OnAction\nRect == null !" );
        }
    }
}
