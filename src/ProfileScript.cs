/*
 * Drives the profile panel: an avatar strip built from sprites, arrow buttons that scroll it while
 * held, and a name-change field. Showing and sliding come from PanelTransition, which asks this
 * class for the panel and its original position. Selecting an avatar stores its index and reports
 * it, and the set button then sends that index to the set callback. Name changes go to their own
 * callback, and the notice text follows the server's free-change flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileScript : PanelTransition
{
    public GameObject panelProfile;

    public Text textPlayerName;

    public Text textUserId;

    public Image imageVipIcon;

    public GameObject avatarItemPrefab;

    public Transform panelContentListAvatar;

    
    public Image imageAvatar;

    /// <summary>
    /// -1 means no avatar has been picked yet, and the set button sends -1 in that case.
    /// </summary>
    private int currentIndex = -1;

    private Action<int> onSelectCallback;

    private Action<int> onSetCallback;

    public GameObject buttonArrowLeft, buttonArrowRight;

    private bool isArrowLeftDown, isArrowRightDown;

    public InputField inputFieldChangeName;

    public Text textNoticeChangeName;

    private Action<string> changeNameCallback;

    /// <summary>
    /// Position supplied to PanelTransition for this panel, 1000 units up on y.
    /// </summary>
    protected override Vector3 GetOriginalPos()
    {
        return new Vector3(0, 1000, 0);
    }

    protected override GameObject GetPanel()
    {
        return panelProfile;
    }

    protected override void OnStart()
    {

    }

    /// <summary>
    /// Scrolls one step per frame while an arrow is held; if both flags are set, left wins.
    /// </summary>
    void Update()
    {
        if (isArrowLeftDown)
        {
            ScrollLeft();
        }
        else if (isArrowRightDown)
        {
            ScrollRight();
        }
    }

    /// <summary>
    /// Null sprites are skipped but keep their slot, so Index always equals the position in
    /// avatars; a null at position 1 leaves items with Index 0 and 2.
    /// </summary>
    public void SetAvatarList(List<Sprite> avatars, int currentAvatarType)
    {
        if (avatars != null)
        {
            for (int i = 0; i < avatars.Count; i++)
            {
                if (avatars[i] != null)
                {
                    GameObject item = Instantiate(avatarItemPrefab);
                    AvatarItemScript sc = item.GetComponent<AvatarItemScript>();
                    sc.imageAvatar.sprite = avatars[i];
                    sc.Index = i;
                    sc.SetOnSelectCallback(idx =>
                    {
                        currentIndex = idx;
                        if (onSelectCallback != null)
                        {
                            onSelectCallback(idx);
                        }
                    });
                    item.transform.SetParent(panelContentListAvatar, false);
                }
            }
        }
    }

    /// <summary>
    /// Needs a live server session; it marks only the first item whose Index equals the player's
    /// avatarType variable.
    /// </summary>
    protected override void OnShow()
    {
        if (ServerConnection.Instance.sfs != null)
        {
            foreach (Transform tran in panelContentListAvatar.transform)
            {
                if(tran.GetComponent<AvatarItemScript>().Index == ServerConnection.Instance.sfs.MySelf.GetVariable("avatarType").GetIntValue())
                {
                    tran.GetComponent<AvatarItemScript>().SetCurrentAvatar();
                    break;
                }
            }

            SetNoticeChangeName(ServerConnection.Instance.IsFreeChangeName());
        }
    }

    public void OnButtonSetClicked()
    {
        if (onSetCallback != null)
        {
            onSetCallback(currentIndex);
        }
    }

    public void SetOnSelectedCallback(Action<int> callback)
    {
        onSelectCallback = callback;
    }

    public void SetOnSetAvatarCallback(Action<int> callback)
    {
        onSetCallback = callback;
    }

    /// <summary>
    /// The arrows are updated only when there are more than 10 avatars: right shows below 0.99 and
    /// left above 0.01 of the normalized position, so at 0 only right shows.
    /// </summary>
    public void ToogleShowHideButtonArrow()
    {
        if (IsShowButtonArrow())
        {
            if (panelContentListAvatar.parent.GetComponent<ScrollRect>().horizontalNormalizedPosition < 0.99)
            {
                buttonArrowRight.SetActive(true);
            }
            else
            {
                buttonArrowRight.SetActive(false);
            }

            if (panelContentListAvatar.parent.GetComponent<ScrollRect>().horizontalNormalizedPosition > 0.01)
            {
                buttonArrowLeft.SetActive(true);
            }
            else
            {
                buttonArrowLeft.SetActive(false);
            }
        }
    }

    private bool IsShowButtonArrow()
    {
        return panelContentListAvatar.childCount > 10;
    }

    public void OnPointerDownArrowLeft()
    {
        isArrowLeftDown = true;
    }

    public void OnPointerDownArrowRight()
    {
        isArrowRightDown = true;
    }

    public void OnPointerUpArrow()
    {
    }

    /// <summary>
    /// Each call moves 0.01 of the normalized range, so speed depends on frame rate; the flag
    /// clears only on a frame in which the left mouse button is released.
    /// </summary>
    public void ScrollLeft()
    {
        if (Input.GetMouseButtonUp(0))
        {
            isArrowLeftDown = false;
        }
        else
        {
            panelContentListAvatar.parent.GetComponent<ScrollRect>().horizontalNormalizedPosition -= 0.01f;
        }
    }

    public void ScrollRight()
    {
        if (Input.GetMouseButtonUp(0))
        {
            isArrowRightDown = false;
        }
        else
        {
            panelContentListAvatar.parent.GetComponent<ScrollRect>().horizontalNormalizedPosition += 0.01f;
        }
    }
    public void SetOnChangeNameCallback(Action<string> callback)
    {
        changeNameCallback = callback;
    }

    /// <summary>
    /// The input is cleared only when a callback took the name, but the notice is refreshed in
    /// every case.
    /// </summary>
    public void OnButtonSetChangeNameClicked()
    {
        if (inputFieldChangeName != null && !string.IsNullOrEmpty(inputFieldChangeName.text))
        {
            if (changeNameCallback != null)
            {
                changeNameCallback(inputFieldChangeName.text);
                inputFieldChangeName.text = string.Empty;
            }
        }
        SetNoticeChangeName(ServerConnection.Instance.IsFreeChangeName());
    }

    /// <summary>
    /// The free-change text is looked up through LanguageHelper with the TextDefined text also
    /// passed, while the gold text is used as it is.
    /// </summary>
    public void SetNoticeChangeName(bool isFree)
    {
        if (isFree)
        {
            textNoticeChangeName.text = LanguageHelper.GetText(LanguageHelper.ONE_FREE_TIME_EDIT_NAME, TextDefined.TEXT_LABEL_NOTE_CHANGE_NAME_FREE);
        }
        else
        {
            textNoticeChangeName.text = TextDefined.TEXT_LABEL_NOTE_CHANGE_NAME_GOLD;
        }
    }
}
