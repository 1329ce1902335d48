/*
 * Runs the profile panel: it shows the player's avatar list, name and ID, and handles name
 * changes, avatar choice, account linking and password change. Owners fill the panel through
 * SetAvatarList, SetName, SetID and SetAvatar, and wire the actions through SetOnChangeAvatar,
 * SetOnChangeName and SetOnSelectedCallback. Register and change-password requests go to
 * ServerConnection, and their replies come back through GUIManager events into OnGUINotify. Each
 * time the panel is shown, OnShow marks the current avatar, refreshes the name-edit state and
 * picks which account button is visible.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class PanelProfileScript : MonoBehaviour
{
    public BasePanelTransition basePanelTransition;
    public Text textPanelTitle;
    public GameObject panelName;
    public TextMeshProUGUI textTMProName;
    public GameObject imageEdit;
    public GameObject panelAvatar;
    public TextMeshProUGUI textID;

    public Image imageVipIcon;
    public Button buttonSetAvatar;
    public GameObject avatarItemPrefab;
    public Transform transformAvatar;
    /// <summary>
    /// Stays -1 until an avatar item is tapped; pressing Set before any tap sends nothing.
    /// </summary>
    private int currentIndex = -1;

    /// <summary>
    /// Runs after currentIndex has been updated, whenever an avatar item is tapped; it may stay
    /// null.
    /// </summary>
    private Action<int> onSelectCallback;
    /// <summary>
    /// Receives the chosen avatar index from OnButtonSetClicked and is assigned through
    /// SetOnChangeAvatar.
    /// </summary>
    private Action<int> onSetAvatarCallback;

    public GameObject buttonProtected;
    public GameObject buttonChangePassword;

    public InputField registerEmail;
    public InputField registerPassword;
    public InputField registerRetypePassword;
    /// <summary>
    /// Raised from OnGUINotify only when the link-account reply carries error code 0;
    /// changePwdSuccess does the same for the password reply.
    /// </summary>
    public UnityEventCommon registerSuccess;

    public InputField changePwdCurrent;
    public InputField changePwdNew;
    public InputField changePwdRetypeNew;
    public UnityEventCommon changePwdSuccess;

    /// <summary>
    /// closeLoading is raised on each server reply handled in OnGUINotify, pairing with
    /// showLoading, which is raised when a register or change-password request is sent.
    /// </summary>
    public UnityEventCommon closeLoading;
    public UnityEventCommon showLoading;

    public GameObject popupChangeName;
    public InputField inputFieldChangeName;
    public Text textNoticeChangeName;

    /// <summary>
    /// Set through SetOnChangeName; while it is null, the change-name button neither submits the
    /// name nor clears the field.
    /// </summary>
    private Action<string> changeNameCallback;

    public GameObject popupNotice;

    void Start()
    {
        this.textPanelTitle.text = TextDefined.TITLE_PROFILE;
        // Hooks into panel show and hide so that OnShow runs again each time the panel appears.
        basePanelTransition.SetPanelShowingCallback((isShowing =>
        {
            OnPanelShowing(isShowing);
        }));
        
        inputFieldChangeName.placeholder.GetComponent<Text>().text =
            LanguageHelper.GetText(LanguageHelper.ENTER_NAME, "Enter name...");

        // Listeners are added in Start and removed in OnDestroy, so they stay while the panel
        // is disabled and enabled again.
        GUIManager.Instance.AddGUIEventListener(GUIEvent.GUI_USER_LINK_ACCOUNT, OnGUINotify);
        GUIManager.Instance.AddGUIEventListener(GUIEvent.GUI_USER_CHANGE_PWD, OnGUINotify);
    }

    void OnDestroy()
    {
        GUIManager.Instance.RemoveGUIEventListener(GUIEvent.GUI_USER_LINK_ACCOUNT, OnGUINotify);
        GUIManager.Instance.RemoveGUIEventListener(GUIEvent.GUI_USER_CHANGE_PWD, OnGUINotify);
    }

    private void OnGUINotify(string guiEventType, object value)
    {
        // Both reply types run the same steps: close loading, read the code and message from the
        // SFSObject, show a popup with the localized error text, then fire the matching success
        // event only when the code is 0. A popup appears on success too, since code 0 still goes
        // through GetErrText.
        if (guiEventType.Equals(GUIEvent.GUI_USER_LINK_ACCOUNT))
        {
            closeLoading.Invoke();
            // This is a direct cast, so a value that is not an SFSObject throws
            // InvalidCastException here.
            SFSObject param = (SFSObject) value;
            int code = param.GetInt(ConstantData.EXT_ERROR_CODE);
            string msg = param.GetUtfString(ConstantData.EXT_ERROR_MSG);
            Debug.Log(String.Format("Error {0}, Msg {1}", code, msg));
            // Each reply creates a new popup instance from popupNotice; this method never destroys
            // it.
            GameObject notice = Instantiate(popupNotice);
            notice.GetComponent<PopupErrorScript>()
                .SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
            notice.GetComponent<PopupErrorScript>().SetMessage(LanguageHelper.GetErrText(code, msg));
            notice.transform.SetAsLastSibling();
            // Passing worldPositionStays false keeps the prefab's local layout under this panel
            // instead of keeping its world position.
            notice.transform.SetParent(gameObject.transform, false);
            if (code == 0)
            {
                registerSuccess.Invoke();
                //Success, change Register panel.
            }
        }else if (guiEventType.Equals(GUIEvent.GUI_USER_CHANGE_PWD))
        {
            closeLoading.Invoke();
            SFSObject param = (SFSObject) value;
            int code = param.GetInt(ConstantData.EXT_ERROR_CODE);
            string msg = param.GetUtfString(ConstantData.EXT_ERROR_MSG);
            Debug.Log(String.Format("Error {0}, Msg {1}", code, msg));
            GameObject notice = Instantiate(popupNotice);
            notice.GetComponent<PopupErrorScript>()
                .SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
            notice.GetComponent<PopupErrorScript>().SetMessage(LanguageHelper.GetErrText(code, msg));
            notice.transform.SetAsLastSibling();
            notice.transform.SetParent(gameObject.transform, false);
            if (code == 0)
            {
                changePwdSuccess.Invoke();
            }
        }
    }

    void OnPanelShowing(bool isShowing)
    {
        if (isShowing)
        {
            OnShow();
        }
    }

    /// <summary>
    /// Index i is kept even when an entry is skipped, so each item's Index matches its list
    /// position: for [a, null, c] the items get Index 0 and 2. Items are appended under
    /// transformAvatar, and this method removes none of the existing children.
    /// </summary>
    public void SetAvatarList(List<Sprite> avatars, int currentAvatarType)
    {
        if (avatars != null)
        {
            // Set image.
            for (int i = 0; i < avatars.Count; i++)
            {
                if (avatars[i] != null)
                {
                    GameObject go = Instantiate(this.avatarItemPrefab);
                    AvatarItemScript avatarItem = go.GetComponent<AvatarItemScript>();
                    avatarItem.imageAvatar.sprite = avatars[i];
                    avatarItem.Index = i;
                    // The closure stores the tapped index in currentIndex first, so
                    // OnButtonSetClicked sees it even when no select callback is set.
                    avatarItem.SetOnSelectCallback((idx) =>
                    {
                        currentIndex = idx;
                        if (onSelectCallback != null)
                        {
                            onSelectCallback(idx);
                        }
                    });
                    go.transform.SetParent(this.transformAvatar, false);
                }
            }
        }
    }

    public void SetOnSelectedCallback(Action<int> callback)
    {
        this.onSelectCallback = callback;
    }

    protected void OnShow()
    {
        //Cập nhật Avatar đang được sử dụng vào button
        if (ServerConnection.Instance.sfs != null)
        {
            {
                // Looks for the child whose Index equals the user's avatar-type variable on the
                // SmartFox user, marks it and stops at the first match. Every child must carry
                // AvatarItemScript, or GetComponent returns null and this line throws.
                foreach (Transform tf in transformAvatar.transform)
                {
                    if (tf.GetComponent<AvatarItemScript>().Index ==
                        ServerConnection.Instance.sfs.MySelf.GetVariable(
                            UserDef.USER_AVATAR_TYPE_VARIABLE).GetIntValue())
                    {
                        tf.GetComponent<AvatarItemScript>().SetCurrentAvatar();
                        break;
                    }
                }
            }
        }

        bool isFree = ServerConnection.Instance.IsFreeChangeName();
        if (isFree)
        {
            panelName.GetComponent<Button>().interactable = true;
            imageEdit.SetActive(true);
        }
        
        // SetNoticeChangeName sets the button and the edit icon for both the free and the paid
        // case.
        SetNoticeChangeName(ServerConnection.Instance.IsFreeChangeName());

        AccountProtected();
    }

    public void SetAvatar(string avatar, int avatarType)
    {
        panelAvatar.GetComponent<AvatarScript>().LoadAvatar(avatar, avatarType);
    }

    public void SetName(string name)
    {
        this.textTMProName.text = TextUtils.FormatName(name, 15);
    }

    public void SetID(int id)
    {
        this.textID.text = id.ToString();
    }

    public void OnButtonSetChangeNameClicked()
    {
        if (inputFieldChangeName != null)
        {
            // Only null or empty text is rejected, so text made only of whitespace reaches the
            // callback.
            if (!string.IsNullOrEmpty(inputFieldChangeName.text))
            {
                if (changeNameCallback != null)
                {
                    changeNameCallback(inputFieldChangeName.text);
                    inputFieldChangeName.text = string.Empty;
                    popupChangeName.SetActive(false);
                }
            }
            else
            {
                GameObject notice = Instantiate(popupNotice);
                notice.GetComponent<PopupErrorScript>()
                    .SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
                notice.GetComponent<PopupErrorScript>().SetMessage(LanguageHelper.GetText(
                    LanguageHelper.PLEASE_ENTER_NEW_NAME,
                    TextDefined.TEXT_MSG_ENTER_NAME));
                notice.transform.SetAsLastSibling();
                // The empty-name popup is parented to the base transition panel, not to this panel
                // as the server-reply popups are.
                notice.transform.SetParent(basePanelTransition.panelBaseTransition.transform, false);
            }
        }
    }

    /// <summary>
    /// When isFree is true, the name button is clickable, the edit icon shows and the note is the
    /// localized free-edit text. Otherwise the button is disabled, the icon is hidden and the gold
    /// note comes straight from TextDefined with no LanguageHelper lookup.
    /// </summary>
    public void SetNoticeChangeName(bool isFree)
    {
        panelName.GetComponent<Button>().interactable = isFree;
        imageEdit.SetActive(isFree);
        
        if (isFree)
        {
            textNoticeChangeName.text = LanguageHelper.GetText(LanguageHelper.ONE_FREE_TIME_EDIT_NAME,
                TextDefined.TEXT_LABEL_NOTE_CHANGE_NAME_FREE);
        }
        else
        {
            textNoticeChangeName.text = TextDefined.TEXT_LABEL_NOTE_CHANGE_NAME_GOLD;
        }
    }
    public void OnButtonSetClicked()
    {
        // Skips the request when no avatar was tapped or the chosen index already equals the
        // server's avatar type.
        // onSetAvatarCallback must be set or this throws.
        if (this.currentIndex != -1 && ServerConnection.Instance.GetAvatarType() != this.currentIndex)
        {
            this.onSetAvatarCallback(this.currentIndex);
        }
    }

    public void SetOnChangeAvatar(Action<int> callback)
    {
        this.onSetAvatarCallback = callback;
    }

    public void SetOnChangeName(Action<string> callback)
    {
        this.changeNameCallback = callback;
    }

    /// <summary>
    /// Reads the PlayerPrefs flag, which defaults to 0 when missing. Only the value 1 shows a
    /// button: change-password for a protected profile, protect-account otherwise. Any other value
    /// hides both.
    /// </summary>
    public void AccountProtected()
    {
        var registerOption = PlayerPrefs.GetInt("TVP.KeyEnableRegister", 0);
        if (registerOption == 1)
        {
            if (LobbyManager.Instance.UserProfile.isProtected)
            {
                buttonProtected.SetActive(false);
                buttonChangePassword.SetActive(true);
            }
            else
            {
                buttonProtected.SetActive(true);
                buttonChangePassword.SetActive(false);
            }
        }
        else
        {
            buttonProtected.SetActive(false);
            buttonChangePassword.SetActive(false);
        }
    }

    public void OnToggleRegisterShowPwdChange(bool isShow)
    {
        if (isShow)
        {
            registerPassword.contentType = InputField.ContentType.Standard;
            registerRetypePassword.contentType = InputField.ContentType.Standard;
        }
        else
        {
            registerPassword.contentType = InputField.ContentType.Password;
            registerRetypePassword.contentType = InputField.ContentType.Password;
        }

        // ForceLabelUpdate redraws the visible text, so the new content type masks or reveals
        // characters already typed; empty fields are skipped.
        if (!String.IsNullOrEmpty(registerPassword.text))
        {
            registerPassword.ForceLabelUpdate();
        }

        if (!String.IsNullOrEmpty(registerRetypePassword.text))
        {
            registerRetypePassword.ForceLabelUpdate();
        }
    }

    public void OnButtonRegisterClicked()
    {
        String email = registerEmail.text;
        String password = registerPassword.text;
        String rePassword = registerRetypePassword.text;
        // A mismatch shows a popup. Matching fields that are empty, or an email that
        // EmailUtils.IsEmail rejects, fall through with no message and no request.
        if (!password.Equals(rePassword))
        {
            GameObject notice = Instantiate(popupNotice);
            notice.GetComponent<PopupErrorScript>()
                .SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
            notice.GetComponent<PopupErrorScript>()
                .SetMessage(LanguageHelper.GetText(LanguageHelper.password_not_match,
                    "New password and re-type password does not match"));
            notice.transform.SetAsLastSibling();
            notice.transform.SetParent(basePanelTransition.panelBaseTransition.transform, false);
        }
        else if (!String.IsNullOrEmpty(email) && !String.IsNullOrEmpty(password) &&
                 !String.IsNullOrEmpty(rePassword) && EmailUtils.IsEmail(email))
        {
            // OnGUINotify closes this loading overlay when the GUI_USER_LINK_ACCOUNT event
            // arrives.
            showLoading.Invoke();
            ServerConnection.Instance.RequestLinkAccount(email, password);
        }
    }

    public void OnToggleChangePwdShow(bool isShow)
    {
        if (isShow)
        {
            changePwdCurrent.contentType = InputField.ContentType.Standard;
            changePwdNew.contentType = InputField.ContentType.Standard;
            changePwdRetypeNew.contentType = InputField.ContentType.Standard;
        }
        else
        {
            changePwdCurrent.contentType = InputField.ContentType.Password;
            changePwdNew.contentType = InputField.ContentType.Password;
            changePwdRetypeNew.contentType = InputField.ContentType.Password;
        }

        // Same redraw as in OnToggleRegisterShowPwdChange, applied here to the three
        // change-password fields.
        if (!String.IsNullOrEmpty(changePwdCurrent.text))
        {
            changePwdCurrent.ForceLabelUpdate();
        }

        if (!String.IsNullOrEmpty(changePwdNew.text))
        {
            changePwdNew.ForceLabelUpdate();
        }

        if (!String.IsNullOrEmpty(changePwdRetypeNew.text))
        {
            changePwdRetypeNew.ForceLabelUpdate();
        }
    }

    public void OnButtonChangePwdClicked()
    {
        String current = changePwdCurrent.text;
        String newPwd = changePwdNew.text;
        String rePwd = changePwdRetypeNew.text;
        // Only the new and retyped values are compared; the current password only has to be
        // non-empty here.
        if (!newPwd.Equals(rePwd))
        {
            GameObject notice = Instantiate(popupNotice);
            notice.GetComponent<PopupErrorScript>()
                .SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
            notice.GetComponent<PopupErrorScript>()
                .SetMessage(LanguageHelper.GetText(LanguageHelper.password_not_match,
                    "New password and re-type password does not match"));
            notice.transform.SetAsLastSibling();
            notice.transform.SetParent(basePanelTransition.panelBaseTransition.transform, false);
        }
        else if (!String.IsNullOrEmpty(current) && !String.IsNullOrEmpty(newPwd) &&
                 !String.IsNullOrEmpty(rePwd))
        {
            // OnGUINotify closes this loading overlay when GUI_USER_CHANGE_PWD arrives.
            showLoading.Invoke();
            ServerConnection.Instance.RequestChangePwd(current, newPwd);
        }
    }
}
