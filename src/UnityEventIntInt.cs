/*
 * Serializable UnityEvent<int, int> subclass, so Unity can serialize and show it.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class UnityEventIntInt : UnityEvent<int, int>
{
}
