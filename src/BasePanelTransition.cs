/*
 * Flips a panel between shown and hidden on each TogglePanel call, then passes the new state to
 * the callback set beforehand, if any.
 */
using System;
using UnityEngine;

/// <summary>
/// Shows and hides a panel, telling the callback which.
/// </summary>
public class BasePanelTransition : MonoBehaviour
{
    public GameObject panelBaseTransition;

    private bool isShowing;
    private Action<bool> panelShowingCallback;

    public void SetPanelShowingCallback(Action<bool> callback)
    {
        panelShowingCallback = callback;
    }

    public void TogglePanel()
    {
        // Starts false, so the first call shows the panel.
        isShowing = !isShowing;
        panelBaseTransition.SetActive(isShowing);
        if (panelShowingCallback != null)
        {
            panelShowingCallback(isShowing);
        }
    }
}
