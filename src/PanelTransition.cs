using UnityEngine;

/// <summary>
/// A panel kept out of view at GetOriginalPos and shown at the centre.
/// </summary>
public abstract class PanelTransition : MonoBehaviour
{
    private bool isShowing;

    protected abstract Vector3 GetOriginalPos();

    protected abstract GameObject GetPanel();

    protected virtual void OnStart()
    {
    }

    protected virtual void OnShow()
    {
    }

    protected void Start()
    {
        GetPanel().transform.localPosition = GetOriginalPos();
        OnStart();
    }

    public void TogglePanel()
    {
        isShowing = !isShowing;
        GetPanel().transform.localPosition = isShowing ? Vector3.zero : GetOriginalPos();
        if (isShowing)
        {
            OnShow();
        }
    }
}
