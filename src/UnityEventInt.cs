/*
 * Serializable UnityEvent<int> subclass, so Unity can serialize and show it.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class UnityEventInt : UnityEvent<int>
{
}
