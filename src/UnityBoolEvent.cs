/*
 * A non-generic subclass of UnityEvent<bool>, so a bool event can be serialized and wired up in
 * the Inspector.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class UnityBoolEvent : UnityEvent<bool>
{}
