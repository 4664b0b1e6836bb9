/*
 * Holds inspector-assigned references to one object's element, rendering, audio, event and tween
 * components, and exposes them through properties so other code can reach them all from one
 * component. The element reference is read in two ways. The typed properties cast it and yield
 * null on a mismatch, while the has-checks compare its exact runtime type. Nothing here acts on
 * the referenced components; callers read them or replace them through the setters.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[DisallowMultipleComponent]
[ExecuteInEditMode]
public class S2DAdapter : MonoBehaviour
{
    [SerializeField]
    Element _element;

    [SerializeField]
    CanvasRenderer _canvasRenderer;

    [SerializeField]
    Graphic _graphic;

    [SerializeField]
    Image _image;

    [SerializeField]
    CanvasGroup _canvasGroup;

    [SerializeField]
    AudioSource _audio;

    [SerializeField]
    Events _events;

    [SerializeField]
    DOTweenAnimation _animation;

    [SerializeField]
    DOTweenAnimation[] _animations;

    public Element element
    {
        get
        {
            return _element;
        }
        set
        {
            _element = value;
        }
    }

    /// <summary>
    /// The as cast yields null when element is unset or is not a Touchable or a subclass of it;
    /// entity and item follow the same rule for their own types.
    /// </summary>
    public Touchable touchable
    {
        get
        {
            return element as Touchable;
        }
    }

    public Entity entity
    {
        get
        {
            return element as Entity;
        }
    }

    public InventoryItem item
    {
        get
        {
            return element as InventoryItem;
        }
    }

    /// <summary>
    /// The check compares the exact runtime type, so it is false for an object whose class derives
    /// from Element even though element is set. The other three has-checks behave the same way for
    /// their types, so at most one of the four is true.
    /// </summary>
    public bool hasElement
    {
        get
        {
            return element && element.GetType() == typeof(Element);
        }
    }

    public bool hasTouchable
    {
        get
        {
            return element && element.GetType() == typeof(Touchable);
        }
    }

    public bool hasEntity
    {
        get
        {
            return element && element.GetType() == typeof(Entity);
        }
    }

    public bool hasItem
    {
        get
        {
            return element && element.GetType() == typeof(InventoryItem);
        }
    }

    public CanvasRenderer canvasRenderer
    {
        get
        {
            return _canvasRenderer;
        }
        set
        {
            _canvasRenderer = value;
        }
    }

    public Graphic graphic
    {
        get
        {
            return _graphic;
        }
        set
        {
            _graphic = value;
        }
    }

    public Image image
    {
        get
        {
            return _image;
        }
        set
        {
            _image = value;
        }
    }

    /// <summary>
    /// The getter returns null when no Image is assigned; the setter writes straight to
    /// image.sprite.
    /// </summary>
    public Sprite imageSprite
    {
        get
        {
            return image ? image.sprite : null;
        }
        set
        {
            image.sprite = value;
        }
    }

    public CanvasGroup canvasGroup
    {
        get
        {
            return _canvasGroup;
        }
        set
        {
            _canvasGroup = value;
        }
    }

    public AudioSource audio
    {
        get
        {
            return _audio;
        }
        set
        {
            _audio = value;
        }
    }

    public Events events
    {
        get
        {
            return _events;
        }
        set
        {
            _events = value;
        }
    }

    public DOTweenAnimation animation
    {
        get
        {
            return _animation;
        }
        set
        {
            _animation = value;
        }
    }

    public DOTweenAnimation[] animations
    {
        get
        {
            return _animations;
        }
        set
        {
            _animations = value;
        }
    }
}
