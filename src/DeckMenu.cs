/*
 * Drives a slide-in in-game menu panel with Quit, Change room, Change bet and Rule buttons, and
 * exposes itself through a static Instance set in Awake. Every button handler does its own work,
 * raises its UnityEvent and then calls showHidePanel. showHidePanel toggles the panel between pos
 * and hidePosition with a coroutine that eases it toward the target. The show or hide choice comes
 * from the parity of a click counter, so every toggle must go through showHidePanel for counter
 * and isShow to stay in step. Each frame, a touch outside panelNotClick while the panel is shown
 * closes it again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DeckMenu : MonoBehaviour
{

    /// <summary>
    /// Points at the most recently awakened DeckMenu, so a second menu in the scene replaces the
    /// first.
    /// </summary>
    public static DeckMenu Instance;

    public Canvas canvasPopup;

    public UnityEngine.UI.Text textButtonQuit;
    public UnityEngine.UI.Text textButtonChangeRoom;
    public UnityEngine.UI.Text textButtonRule;
    public UnityEngine.UI.Text textButtonChangeBet;

    public GameObject panel;
    public GameObject panelLoading;

    public Vector3 showPosition;
    public Vector3 hidePosition;

    /// <summary>
    /// When true, Quit toggles a reserved exit as well as raising onQuitClick.
    /// </summary>
    public bool isWaitToQuit = false;

    public GameObject panelNoticePrefab;
    public GameObject popupNoticePrefab;
    public Transform pos;
    public Transform posShowNotice;

    public float speed = 0.5f;
    public bool isShow = false;

    public UnityEvent onQuitClick;
    public UnityEvent onChangeRoomClick;
    public UnityEvent onChangeBetClick;
    public UnityEvent onRuleClick;
    /// <summary>
    /// Number of showHidePanel calls: an even count means the next call shows the panel, an odd
    /// count means it hides it.
    /// </summary>
    int counter = 0;
    bool isReserveQuit = false;

    /// <summary>
    /// Running slide coroutine, kept so the next toggle can stop it first.
    /// </summary>
    IEnumerator movePanel;

    public GameObject panelNotClick;

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    public void Start()
    {
        // Only the x of hidePosition follows pos, so the hidden spot shares pos's x while y and z
        // keep their Inspector values.
        hidePosition.x = pos.transform.position.x;

        panel.transform.position = hidePosition;

        changeLanguageText();
    }

    // Update is called once per frame
    public void Update()
    {
        HideIfClickedOutside(panel);
    }

    public bool IsReserveQuit { get => isReserveQuit; set => isReserveQuit = value; }

    public void OnQuitClick()
    {
        Debug.Log("Quit Clicked");

        if (isWaitToQuit)
        {
            // A second Quit click during a reservation cancels it, setting the outline back to
            // black and the label back to Lobby.
            if (isReserveQuit)
            {
                isReserveQuit = false;
                textButtonQuit.GetComponent<Outline>().effectColor = Color.black;
                GameObject popupNotice = Instantiate(panelNoticePrefab, transform.position, transform.rotation);
                popupNotice.GetComponent<PanelNotice>().Notice = LanguageHelper.GetText(LanguageHelper.YOU_HAVE_CANCELED_EXIT_ROOM, "You have canceled exit room");
                popupNotice.transform.SetParent(panel.transform.parent.parent);
                // SetParent keeps world scale by default, so localScale is reset to one right
                // after re-parenting.
                popupNotice.transform.localScale = Vector3.one;
                popupNotice.GetComponent<PanelNotice>().transformPos = posShowNotice;
                popupNotice.GetComponent<PanelNotice>().showHidePanel();

                //change text quit
                textButtonQuit.text = LanguageHelper.GetText(LanguageHelper.LOBBY, "Lobby");
            }
            else
            {
                isReserveQuit = true;
                textButtonQuit.GetComponent<Outline>().effectColor = Color.magenta;

                GameObject popupNotice = Instantiate(panelNoticePrefab, transform.position, transform.rotation);
                popupNotice.GetComponent<PanelNotice>().Notice = LanguageHelper.GetText(LanguageHelper.YOU_HAVE_RESERVED_EXIT_ROOM, "You have reserved exit room");
                popupNotice.transform.SetParent(panel.transform.parent.parent);
                popupNotice.transform.localScale = Vector3.one;
                popupNotice.GetComponent<PanelNotice>().transformPos = posShowNotice;
                popupNotice.GetComponent<PanelNotice>().showHidePanel();

                //change text undo quit
                textButtonQuit.text = LanguageHelper.GetText(LanguageHelper.UNDO_QUIT, "Undo quit");
            }
        }

        onQuitClick.Invoke();

        showHidePanel();
    }

    public void ShowNotice(string msg)
    {
        GameObject popupNotice = Instantiate(panelNoticePrefab, transform.position, transform.rotation);
        popupNotice.GetComponent<PanelNotice>().Notice = msg;
        popupNotice.transform.SetParent(panel.transform.parent.parent);
        popupNotice.transform.localScale = Vector3.one;
        popupNotice.GetComponent<PanelNotice>().transformPos = posShowNotice;
        popupNotice.GetComponent<PanelNotice>().showHidePanel();
    }

    public void OnRuleClick()
    {
        Debug.Log("Rule Clicked");

        // GetPersistentEventCount counts only listeners wired in the Inspector, so handlers added
        // from code with AddListener do not prevent the Coming soon popup.
        if (onRuleClick.GetPersistentEventCount() == 0)
        {
            GameObject noticePopup = Instantiate(popupNoticePrefab);
            noticePopup.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
            noticePopup.GetComponent<PopupErrorScript>().SetMessage(LanguageHelper.GetText(LanguageHelper.COMING_SOON, "Coming soon"));
            noticePopup.transform.SetParent(canvasPopup.transform, false);
        }
        else
        {
            onRuleClick.Invoke();
        }

        showHidePanel();
    }

    public void OnChangeRoomClick()
    {
        Debug.Log("Change room clicked");

        // Unlike Quit, change room has no undo here: each click recolors the outline and shows the
        // reserved notice again.
        textButtonChangeRoom.GetComponent<Outline>().effectColor = Color.magenta;
        GameObject popupNotice = Instantiate(panelNoticePrefab, transform.position, transform.rotation);
        popupNotice.GetComponent<PanelNotice>().Notice = LanguageHelper.GetText(LanguageHelper.YOU_HAVE_RESERVED_CHANGE_ROOM, "You have reserved change room");
        popupNotice.transform.SetParent(panel.transform.parent.parent);
        popupNotice.transform.localScale = Vector3.one;
        popupNotice.GetComponent<PanelNotice>().transformPos = posShowNotice;
        popupNotice.GetComponent<PanelNotice>().showHidePanel();

        if (onChangeRoomClick != null) 
        {
            onChangeRoomClick.Invoke();
        }
        showHidePanel();
    }

    public void OnChangeBetClick()
    {
        Debug.Log("Change bet");

        if (onChangeBetClick != null)
        {
            onChangeBetClick.Invoke();
        }
        showHidePanel();
    }

    IEnumerator SendChangeRoomRequest()
    {
        yield return new WaitForSeconds(1);

        if (onChangeRoomClick != null)
        {
            onChangeRoomClick.Invoke();
        }
    }


    public void showHidePanel()
    {
        if (movePanel != null)
        {
            // Stopping the previous slide keeps two coroutines from pulling the panel toward
            // opposite targets.
            StopCoroutine(movePanel);
        }
        if (counter % 2 == 0)
        {
            movePanel = moveMenu(pos.position);
            StartCoroutine(movePanel);
            isShow = true;
        }
        else
        {
            movePanel = moveMenu(hidePosition);
            StartCoroutine(movePanel);
            isShow = false;
        }
        counter++;
    }

    IEnumerator moveMenu(Vector3 to)
    {

        float time = 0f;

        // Each step lerps from the current position with t equal to the elapsed time, so the panel
        // covers a growing share of the remaining gap and lands exactly on the target once time
        // passes 1. Example: at time 0.5 it moves half of the remaining distance.
        while (time <= 1f)
        {
            time += Time.deltaTime;
            speed = time / Time.deltaTime;
            Vector3 nextPosition = Vector3.Lerp(panel.transform.position, to, time > 1f ? 1f : time);
            panel.transform.position = nextPosition;

            yield return new WaitForFixedUpdate();
        }
    }

    private void HideIfClickedOutside(GameObject panel)
    {
        if (Input.touchCount > 0)
        {
            // Only the first touch is checked, and mouse clicks are not looked at.
            Touch touch = Input.touches[0];
            // isShow stops the panel from toggling again once it is hidden, since this check runs
            // every frame while the finger is down.
            if (isShow &&
            (!RectTransformUtility.RectangleContainsScreenPoint(panelNotClick.GetComponent<RectTransform>(), touch.position, Camera.main))
              )
            {
                showHidePanel();
            }
        }
    }

    private void changeLanguageText()
    {
        textButtonQuit.text = LanguageHelper.GetText(LanguageHelper.LOBBY, "Lobby");
        textButtonRule.text = LanguageHelper.GetText(LanguageHelper.RULE, "Rule");
        // The Change bet and Change room labels are optional, so menus without those buttons can
        // leave these fields unassigned.
        if (textButtonChangeBet != null)
        {
            textButtonChangeBet.text = LanguageHelper.GetText(LanguageHelper.CHANGE_BET, "Change bet");
        }
        if (textButtonChangeRoom != null)
        {
            textButtonChangeRoom.text = LanguageHelper.GetText(LanguageHelper.CHANGE_ROOM, "Change room");
        }
    }
}
