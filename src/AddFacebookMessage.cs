/*
 * Asks the NativeHandleManager on the assigned object, on Start, to run its Facebook message
 * install check. A panel is shown or hidden when OnCheckFacebookMessageInstallCallback reports 1
 * or 0. ShowShareFBCodePopup turns a share result code into a localized notice popup.
 */
using UnityEngine;

public class AddFacebookMessage : MonoBehaviour
{
    [SerializeField]
    private GameObject nativeHandleManager;
    public GameObject panel;
	
	// Use this for initialization
	void Start ()
    {
        // Throws if nativeHandleManager is unassigned or has no NativeHandleManager component.
        nativeHandleManager.GetComponent<NativeHandleManager>().CheckFacebookMessageInstall();
    }
	
	public void OnCheckFacebookMessageInstallCallback(int result)
    {
        // Any value other than 1 or 0 leaves the panel as it is.
        if (result == 1)
        { // on
            panel.SetActive(true);
        }
        else if (result == 0)
        { // off
            panel.SetActive(false);
        }
    }

    public void ShowShareFBCodePopup(int result)
    {
        string title = TextLanguageManager.MapText.ContainsKey(LanguageHelper.NOTICE)
            ? TextLanguageManager.MapText[LanguageHelper.NOTICE]
            : "Notice";
        string content = string.Empty;
        switch (result)
        {
            case 1:
                break;
            case -1:
                // Only -1 opens a popup; 1, -2, -3 and unknown codes do nothing.
                content = TextLanguageManager.MapText.ContainsKey(LanguageHelper.SHARE_CODE_FB_FAILED)
                    ? TextLanguageManager.MapText[LanguageHelper.SHARE_CODE_FB_FAILED]
                    : "Canot share this code to Facebook";
                PopupHelper.Instance.ShowPopup(title, content, null);
                break;
            case -2:
                break;
            case -3:
                break;
        }
    }
}
