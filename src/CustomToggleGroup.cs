using UnityEngine.UI;

/// <summary>
/// The shop channels' toggle group.
/// </summary>
public class CustomToggleGroup : ToggleGroup
{
}
