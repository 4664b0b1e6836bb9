/*
 * Evaluates a list of inspector-configured requirements for a UI object and fires either the
 * inherited true action or onFalseAction. Awake resolves each requirement's target once, so checks
 * must run after it. IsTrueCondition combines the requirement results in one of two ways: a
 * short-circuiting all-And pass, or a left-to-right And/Or fold. CheckCondition turns that result
 * into an event. CheckAll and CheckAllUntilTrue run every Condition on the same GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using System.Linq;
using DG.Tweening;

public class Condition : ConditionBase
{

    /// <summary>
    /// When set, a disabled component or inactive object makes IsTrueCondition false, so
    /// CheckCondition fires onFalseAction.
    /// </summary>
    public bool onlyWhenEnabled;
    [Space(5f)]
    public List<Requirement> requirements;
    /// <summary>
    /// Invoked by CheckCondition when the requirements fail; the FormerlySerializedAs attribute
    /// keeps data saved under the older field name.
    /// </summary>
    [Space(5f)]
    [FormerlySerializedAs("onElseAction")]
    public UnityEvent onFalseAction = new UnityEvent();

    /// <summary>
    /// One test against a target component: Type selects what is read, the nested Condition enum
    /// selects how it is compared, and Operator sets how the result joins the previous
    /// requirements.
    /// </summary>
    [System.Serializable]

    public class Requirement
    {
        public Component target;
        /// <summary>
        /// When set, Initialize replaces target with the Rect stored in the target's Value
        /// component.
        /// </summary>
        public bool targetFromValue;

        public Operator @operator;
        public Type type;
        /// <summary>
        /// The nested enum shadows the outer class here, so this field is a comparison mode, not a
        /// Condition component.
        /// </summary>
        public Condition condition;

        [Space(5f)]
        public RectTransform rectValue;
        /// <summary>
        /// Comparison reading for Position, Rotation (x only) and Scale; for PositionRange, x is
        /// the lower and y the upper limit.
        /// </summary>
        public Vector2 value;
        public int intValue;
        public float floatValue;
        /// <summary>
        /// Select the axes used by the transform and PositionRange checks; an unchecked axis never
        /// fails a check.
        /// </summary>
        public bool checkX;
        public bool checkY;

        public ValueStruct Value;

        public enum Condition
        {
            True,
            False,
            Greater,
            Less
        }

        public enum Operator
        {
            And,
            Or
        }

        /// <summary>
        /// Serialized requirements store these numbers, so renumbering a member changes what
        /// existing data means.
        /// </summary>
        public enum Type
        {
            ObjectActive = 0, ScriptEnabled = 1,
            ValueRect = 4, ValueBool = 5, ValueInt = 6, ValueFloat = 7, ValueString = 8, ValueVector2 = 9,
            Condition = 10,
            Position = 11, Rotation = 12, Scale = 13,
            PositionRange = 21,
            Touchable = 31,
            AnimationPlaying = 101,
            InventoryContains = 120, InventoryIsFull = 121, InventoryActive = 122,
            SpriteIndex = 140
        }

        public Requirement() { }

        /// <summary>
        /// Field-by-field copy; component references such as target and rectValue are shared with
        /// the source.
        /// </summary>
        public Requirement(Requirement requirement)
        {
            target = requirement.target;
            targetFromValue = requirement.targetFromValue;
            @operator = requirement.@operator;
            type = requirement.type;
            condition = requirement.condition;
            rectValue = requirement.rectValue;
            value = requirement.value;
            intValue = requirement.intValue;
            floatValue = requirement.floatValue;
            checkX = requirement.checkX;
            checkY = requirement.checkY;
            Value = requirement.Value;
        }

        /// <summary>
        /// Null target defaults to self before the targetFromValue redirect, so the redirect can
        /// read a Value on this object.
        /// </summary>
        public void Initialize(RectTransform self)
        {
            if (target == null)
                target = self;
            if (targetFromValue)
                target = target.GetComponent<Value>().Rect;
        }

        public bool Check()
        {
            // Position, Rotation and Scale share the axis-wise comparison in the else branch; all
            // other types use the first switch.
            bool isTransformType = type == Type.Position || type == Type.Rotation || type == Type.Scale;

            if (!isTransformType)
                switch (type)
                {
                    case Type.ObjectActive:
                        bool active = target.gameObject.activeSelf;
                        // For on/off types, Greater and Less take the negated branch and behave
                        // like False.
                        return condition == Condition.True ? active : !active;

                    case Type.ScriptEnabled:
                        // The cast requires a Behaviour target; a missing or destroyed target
                        // counts as disabled.
                        bool isScriptEnabled = target && ((Behaviour)target).enabled;
                        return condition == Condition.True ? isScriptEnabled : !isScriptEnabled;

                    case Type.ValueRect:
                        RectTransform valueRect = target.GetComponent<Value>().Rect;
                        return condition == Condition.True ? valueRect == rectValue : valueRect != rectValue;

                    case Type.ValueBool:
                        bool valueBool = target.GetComponent<Value>().Bool;
                        return condition == Condition.True ? valueBool : !valueBool;

                    case Type.ValueInt:
                        int valueInt = target.GetComponent<Value>().Int;
                        // With intValue 3 and a stored Int of 5, Greater and False pass, True and
                        // Less fail.
                        if (condition == Condition.True)
                            return valueInt == intValue;
                        if (condition == Condition.False)
                            return valueInt != intValue;
                        if (condition == Condition.Greater)
                            return valueInt > intValue;
                        if (condition == Condition.Less)
                            return valueInt < intValue;
                        break;
                    // ValueFloat, ValueString and ValueVector2 leave the switch and reach the
                    // final return false.
                    case Type.ValueFloat:
                        break;
                    case Type.ValueString:
                        break;
                    case Type.ValueVector2:
                        break;
                    case Type.Condition:
                        bool isTrueCondition = target.GetComponent<ConditionBase>().IsTrueCondition();
                        return condition == Condition.True ? isTrueCondition : !isTrueCondition;
                        
                    case Type.Position:
                        break;
                    case Type.Rotation:
                        break;
                    case Type.Scale:
                        break;
                    case Type.PositionRange:
                        RectTransform selfT = target.GetComponent<RectTransform>();
                        Vector4 bounds;
                        Vector2 pos;

                        // With a reference rect, bounds come from its local rect and are compared
                        // with the target's anchoredPosition on both axes, ignoring checkX and
                        // checkY; a 100x100 rect centred on its pivot gives -50..50, so position
                        // (10, 60) is out of range.
                        if (rectValue)
                        {
                            Rect rect = rectValue.rect;
                            bounds = new Vector4(rect.x, rect.y, rect.xMax, rect.yMax);
                            pos = selfT.anchoredPosition;
                        }
                        else
                        {
                            // An unchecked axis gets bounds 0..0 and position 0, so it always
                            // passes; value (0, 200) with checkX only accepts x from 0 to 200.
                            bounds = new Vector4(checkX ? value.x : 0, checkY ? value.x : 0, checkX ? value.y : 0, checkY ? value.y : 0);
                            pos = new Vector2(checkX ? selfT.anchoredPosition.x : 0, checkY ? selfT.anchoredPosition.y : 0);


                        }

                        // Bounds are inclusive; Greater and Less break out and yield false.
                        bool inRange = pos.x >= bounds.x && pos.y >= bounds.y && pos.x <= bounds.z && pos.y <= bounds.w;
                        if (condition == Condition.True)
                            return inRange;
                        if (condition == Condition.False)
                            return !inRange;
                        break;

                    case Type.Touchable:
                        bool touchable = target.GetComponent<Touchable>().touchable;
                        return condition == Condition.True ? touchable : !touchable;

                    case Type.AnimationPlaying:
                        // A null tween counts as not playing; the Entity's custom tweens are
                        // consulted only when this tween is not playing.
                        Tween animation = target.GetComponent<DOTweenAnimation>().tween;
                        bool playing = (animation != null) && animation.IsPlaying();
                        Entity ent = target.GetComponent<Entity>();

                        if (!playing && ent)
                        {
                            playing = ent.isCustomTweensPlaying();
                        }

                        return condition == Condition.True ? playing : !playing;
                    case Type.InventoryContains:
                        // Queries the shared InventoryManager with the target's InventoryItem;
                        // InventoryIsFull below ignores target.
                        bool contains = Singleton<InventoryManager>.Inst.ContainsItem(target.GetComponent<InventoryItem>());
                        return condition == Condition.True ? contains : !contains;
                    case Type.InventoryIsFull:
                        bool isFull = Singleton<InventoryManager>.Inst.IsFull;
                        return condition == Condition.True ? isFull : !isFull;
                    case Type.InventoryActive:
                        bool isActiveItem = Singleton<InventoryManager>.Inst.IsActiveItemEquals(target.GetComponent<InventoryItem>());
                        return condition == Condition.True ? isActiveItem : !isActiveItem;

                    case Type.SpriteIndex:
                        ChangeSprite changeSprite = target.GetComponent<ChangeSprite>();
                        // Same four comparisons as ValueInt, against the ChangeSprite's current
                        // index.
                        if (condition == Condition.True)
                            return changeSprite.SpriteIndex == intValue;
                        if (condition == Condition.False)
                            return changeSprite.SpriteIndex != intValue;
                        if (condition == Condition.Greater)
                            return changeSprite.SpriteIndex > intValue;
                        if (condition == Condition.Less)
                            return changeSprite.SpriteIndex < intValue;
                        break;
                }
            else
            {
                // valueB holds the target's current reading; value holds the reading it is
                // compared with.
                Vector2 valueB = Vector2.zero;

                switch (type)
                {
                    case Type.Position:
                        // The target must be a RectTransform for the cast. A rectValue overwrites
                        // the serialized value field, so the configured reading is replaced for
                        // this and later checks.
                        valueB = ((RectTransform)target).anchoredPosition;
                        if (rectValue)
                            value = rectValue.anchoredPosition;
                        break;
                    case Type.Rotation:
                        // Reads the z component of the rotation quaternion, not an Euler angle;
                        // valueB.y stays 0.
                        valueB.x = ((RectTransform)target).rotation.z;
                        if (rectValue)
                            value.x = rectValue.rotation.z;
                        break;
                    case Type.Scale:
                        valueB = ((RectTransform)target).localScale;
                        if (rectValue)
                            value = rectValue.localScale;
                        break;
                }

                // Each case needs every checked axis to pass, and a failing axis breaks to return
                // false; with neither axis checked, each case returns true. Greater with checkX
                // only, a reading of 5 against value.x 3, returns true.
                switch (condition)
                {
                    case Condition.Greater:
                        if (checkX)
                            if (!(valueB.x > value.x))
                                break;
                        if (checkY)
                            if (!(valueB.y > value.y))
                                break;
                        return true;

                    case Condition.Less:
                        if (checkX)
                            if (!(valueB.x < value.x))
                                break;
                        if (checkY)
                            if (!(valueB.y < value.y))
                                break;
                        return true;

                    case Condition.True:
                        if (checkX)
                            if (valueB.x != value.x)
                                break;
                        if (checkY)
                            if (valueB.y != value.y)
                                break;
                        return true;

                    // True only when every checked axis differs, so a match on either checked axis
                    // fails.
                    case Condition.False:
                        if (checkX)
                            if (valueB.x == value.x)
                                break;
                        if (checkY)
                            if (valueB.y == value.y)
                                break;
                        return true;
                }
            }

            // Reached by types with no result above and by comparison modes a case does not
            // handle.
            return false;
        }
    }
    
    /// <summary>
    /// Must run before the first check so that targets are resolved.
    /// </summary>
    public void Awake()
    {
        RectTransform self = GetComponent<RectTransform>();

        foreach (Requirement requirement in requirements)
        {
            requirement.Initialize(self);
        }
    }

    public void Start()
    {
    }
    
    public void CheckAll()
    {
        // Includes this component; each Condition fires its own true or false event, in
        // GetComponents order.
        var conditions = gameObject.GetComponents<Condition>();

        foreach(Condition c in conditions)
        {
            c.CheckCondition();
        }
    }

    public void CheckAllUntilTrue()
    {
        var conditions = gameObject.GetComponents<Condition>();

        foreach (Condition c in conditions)
        {
            // Stops at the first Condition that passes; earlier ones have already fired
            // onFalseAction, and later ones are not evaluated.
            if (c.CheckConditionBool())
                return;
        }
    }

    public void CheckCondition()
    {
        CheckConditionBool();
    }

    /// <summary>
    /// Returns the result so CheckAllUntilTrue can stop early.
    /// </summary>
    private bool CheckConditionBool()
    {

        bool isTrue = IsTrueCondition();

        if (isTrue)
            OnConditionTrueAction();
        else
            OnFalseAction();

        return isTrue;
    }

    /// <summary>
    /// Warning: Condition does not checks children's requirements. Use ConditionChecker class with conditions list instead.
    /// </summary>
    public override bool IsTrueCondition()
    {
        if (onlyWhenEnabled && !isActiveAndEnabled)
            return false;

        bool b = false;

        // When every operator is And, All stops at the first failing requirement; an empty list
        // yields true.
        if (requirements.All(requirement => requirement.@operator == Requirement.Operator.And))
        {
            b = requirements.All(requirement => requirement.Check());
        } else
            for (int i = 0, l = requirements.Count; i < l; i++)
            {
                Requirement requirement = requirements[i];

                // Otherwise results fold left to right with no precedence, and the first
                // requirement's operator is ignored: A, Or B, And C gives (A || B) && C. The &&
                // and || skip Check once the result is settled.
                if (i > 0)
                    if (requirement.@operator == Requirement.Operator.And)
                        b = b && requirement.Check();
                    else
                        b = b || requirement.Check();
                else
                    b = requirement.Check();
            }

        return b;
    }

    private void OnFalseAction()
    {
        onFalseAction.Invoke();
    }
}
