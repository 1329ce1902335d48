/*
 * Non-generic, serializable UnityEvent that Unity's inspector can show and wire.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class UnityEventCommon : UnityEvent
{
}
