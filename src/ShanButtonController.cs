/*
 * Drives the table's buttons for ShanGameState, which sits on the same GameObject and receives
 * every click. The show and hide methods switch button groups by phase and role, and IsDealer
 * decides which card buttons appear. setButtonBet stores the bet amounts that the labels, the
 * raise slider and the getters read. indexButtonSelect and the four lights record which card
 * action was pre-selected, and isRaiseSubmit turns the raise button into a two-step control.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The table's buttons: the card buttons (draw, cancel for a player; draw, show 3-card players and
/// show all for the dealer), the bet buttons, the choice pre-selected before its phase, and the
/// bank label.
/// </summary>
public class ShanButtonController : MonoBehaviour
{
    public Button btGetMoreCard;
    public Button btCancel;
    public Button btShow3Card;
    public Button btShowAll;

    public Button btBetMin;
    public Button btBetMedium;
    public Button btBetBig;
    public Button btBetMax;
    public Button btBetRaise;
    public Slider sliderRaise;

    public Text txGetMoreCard;
    public Text txCancel;
    public Text txShow3Card;
    public Text txShowAll;
    public Text txBetMin;
    public Text txBetMedium;
    public Text txBetBig;
    public Text txBetMax;
    public Text txBetRaise;
    public Text txRaiseMoney;
    public Text txMoneyBank;

    // Shown on the pre-selected card button.
    public GameObject lightGetMoreCard;
    public GameObject lightCancel;
    public GameObject lightShow3Card;
    public GameObject lightShowAll;

    /// <summary>
    /// Must be set before onShowGetMoreCard, which reads it to choose between the player's and the
    /// dealer's buttons.
    /// </summary>
    private bool isDealer;
    public bool IsDealer { get { return isDealer; } set { isDealer = value; } }

    /// <summary>
    /// -1 none; a player: 1 draw, 2 cancel; the dealer: 0 show 3-card players, 1 draw, 2 show all.
    /// </summary>
    private int indexButtonSelect = -1;

    /// <summary>
    /// Written only by setButtonBet. Min and max also bound the raise slider, and ShanGameState
    /// reads all four through the getters.
    /// </summary>
    private long moneyBtMin;
    private long moneyBtMedium;
    private long moneyBtBig;
    private long moneyMax;

    // The first raise click opens the amount slider, the second one sends it.
    private bool isRaiseSubmit;

    /// <summary>
    /// The default text, replaced in Start by the LanguageHelper text for shan_tx_bank.
    /// </summary>
    string shan_tx_bank = "Bank";

    void Start()
    {
        txGetMoreCard.text = LanguageHelper.GetText(ShanKeyLanguage.shan_bt_draw_card, "Draw");
        txCancel.text = LanguageHelper.GetText(ShanKeyLanguage.shan_bt_cancel, "Cancel");
        txShow3Card.text = LanguageHelper.GetText(ShanKeyLanguage.shan_bt_show_3_card, "Show 3 cards");
        txShowAll.text = LanguageHelper.GetText(ShanKeyLanguage.shan_bt_show_hand, "Show hand");
        txBetRaise.text = LanguageHelper.GetText(ShanKeyLanguage.shan_bt_raise, "Raise");
        shan_tx_bank = LanguageHelper.GetText(ShanKeyLanguage.shan_tx_bank, shan_tx_bank);

        // ShanGameState must be on this same GameObject, since every click is bound straight to
        // its methods.
        ShanGameState gameState = GetComponent<ShanGameState>();
        btGetMoreCard.onClick.AddListener(gameState.onClickGetMoreCard);
        btCancel.onClick.AddListener(gameState.onClickCancel);
        btShow3Card.onClick.AddListener(gameState.onClickShowUser3Card);
        btShowAll.onClick.AddListener(gameState.onClickShowHandAll);
        btBetMin.onClick.AddListener(gameState.onClickBTDefaultSmallBet);
        btBetMedium.onClick.AddListener(gameState.onClickBTDefaultMediumBet);
        btBetBig.onClick.AddListener(gameState.onClickBTDefaultBigBet);
        btBetMax.onClick.AddListener(gameState.onClickBTBetMax);
        // The first click sets up and shows the slider; only the second calls
        // onClickBetRaiseButton, which can then read getMoneyRaiseSelect. Example: with min 100
        // and max 5000, the slider spans 100 to 5000, starts at 100 and its label shows the short
        // form of 100.
        btBetRaise.onClick.AddListener(() =>
        {
            if (isRaiseSubmit)
            {
                gameState.onClickBetRaiseButton();
            }
            else
            {
                isRaiseSubmit = true;
                sliderRaise.minValue = moneyBtMin;
                sliderRaise.maxValue = moneyMax;
                sliderRaise.value = moneyBtMin;
                txRaiseMoney.text = ShanUtils.getStringViewMoneyShort(moneyBtMin);
                sliderRaise.gameObject.SetActive(true);
            }
        });
        // The label follows the slider, with the float truncated to long: 1234.7 shows as 1234.
        sliderRaise.onValueChanged.AddListener(value =>
        {
            txRaiseMoney.text = ShanUtils.getStringViewMoneyShort((long) value);
        });

        // Start leaves every card button hidden and no light on.
        onHideGetMoreCard();
        resetButtonSelect();
    }

    public int getIndexButtonSelect()
    {
        return indexButtonSelect;
    }

    public void resetButtonSelect()
    {
        // The index -1 with a null light turns all four lights off.
        selectButton(-1, null);
    }

    public void onLightOnGetMoreCard()
    {
        selectButton(1, lightGetMoreCard);
    }

    public void onLightOnShowCancel()
    {
        selectButton(2, lightCancel);
    }

    public void onLightOnShow3Card()
    {
        selectButton(0, lightShow3Card);
    }

    /// <summary>
    /// Shares index 2 with cancel: what index 2 means depends on whether this client is the dealer.
    /// </summary>
    public void onLightOnShowAll()
    {
        selectButton(2, lightShowAll);
    }

    /// <summary>
    /// Stores the index, then compares each light with the one passed, so at most one light is on
    /// and every other light goes off.
    /// </summary>
    void selectButton(int index, GameObject light)
    {
        indexButtonSelect = index;
        lightGetMoreCard.SetActive(light == lightGetMoreCard);
        lightCancel.SetActive(light == lightCancel);
        lightShow3Card.SetActive(light == lightShow3Card);
        lightShowAll.SetActive(light == lightShowAll);
    }

    public void onShowGetMoreCard()
    {
        // Draw shows for both roles; cancel shows only for a player, and the two show buttons only
        // for the dealer.
        btGetMoreCard.gameObject.SetActive(true);
        btCancel.gameObject.SetActive(!isDealer);
        btShow3Card.gameObject.SetActive(isDealer);
        btShowAll.gameObject.SetActive(isDealer);
    }

    public void onHideGetMoreCard()
    {
        btGetMoreCard.gameObject.SetActive(false);
        btCancel.gameObject.SetActive(false);
        btShow3Card.gameObject.SetActive(false);
        btShowAll.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides a player's draw and cancel buttons once the dealer's phase starts.
    /// </summary>
    public void onHideGetMoreCardPlayer()
    {
        btGetMoreCard.gameObject.SetActive(false);
        btCancel.gameObject.SetActive(false);
    }

    public void onHideShow3Card()
    {
        btShow3Card.gameObject.SetActive(false);
    }

    public void onShowButonBet()
    {
        // Resets the raise step, so the next raise click opens the slider again instead of sending
        // a bet.
        isRaiseSubmit = false;
        sliderRaise.gameObject.SetActive(false);
        btBetMin.gameObject.SetActive(true);
        btBetMedium.gameObject.SetActive(true);
        btBetBig.gameObject.SetActive(true);
        btBetMax.gameObject.SetActive(true);
        btBetRaise.gameObject.SetActive(true);
    }

    public void onHideButtonBet()
    {
        // Also resets the raise step, so a half-started raise does not carry over to the next
        // betting phase.
        isRaiseSubmit = false;
        sliderRaise.gameObject.SetActive(false);
        btBetMin.gameObject.SetActive(false);
        btBetMedium.gameObject.SetActive(false);
        btBetBig.gameObject.SetActive(false);
        btBetMax.gameObject.SetActive(false);
        btBetRaise.gameObject.SetActive(false);
    }

    /// <summary>
    /// quickBet holds the min, medium and big amounts; maxMoney is the most a bet may be.
    /// </summary>
    public void setButtonBet(long maxMoney, List<long> quickBet)
    {
        // quickBet needs at least three entries, or the indexer throws
        // ArgumentOutOfRangeException. Any entries after the third are ignored.
        moneyBtMin = quickBet[0];
        moneyBtMedium = quickBet[1];
        moneyBtBig = quickBet[2];
        moneyMax = maxMoney;
        txBetMin.text = ShanUtils.getStringViewMoneyShort(moneyBtMin);
        txBetMedium.text = ShanUtils.getStringViewMoneyShort(moneyBtMedium);
        txBetBig.text = ShanUtils.getStringViewMoneyShort(moneyBtBig);
        // The max label is the localized "Max" word, a space, and the short money form.
        txBetMax.text = LanguageHelper.GetText(ShanKeyLanguage.shan_bt_raise_max, "Max") + " "
                        + ShanUtils.getStringViewMoneyShort(moneyMax);
    }

    public long getMoneyBtMin()
    {
        return moneyBtMin;
    }

    public long getMoneyBtMedium()
    {
        return moneyBtMedium;
    }

    public long getMoneyBtBig()
    {
        return moneyBtBig;
    }

    public long getMoneyMax()
    {
        return moneyMax;
    }

    public long getMoneyRaiseSelect()
    {
        // The slider's float is truncated to long. Its range is set only by the first raise click.
        return (long) sliderRaise.value;
    }

    public bool isBtRaiseIsBetSummit()
    {
        // True from the first raise click until the bet buttons are next shown or hidden.
        return isRaiseSubmit;
    }

    /// <summary>
    /// Outside the card phases no card button stays up.
    /// </summary>
    public void onHideBtCardChangeState(int state)
    {
        // Card buttons survive the deal, the extra-card draw and the dealer's showdown choice; any
        // other state hides all four.
        if (state != ShanUtils.STATE_MSG_DEALCARDS && state != ShanUtils.STATE_MSG_PLAYER_DRAW_ONE_MORE_CARD &&
            state != ShanUtils.STATE_MSG_DEALER_CHOSE_PLAYER_SHOWDOWN)
        {
            onHideGetMoreCard();
        }
    }

    /// <summary>
    /// Outside the betting phase the bet buttons are hidden.
    /// </summary>
    public void onHideBtChipChangeState(int state)
    {
        if (state != ShanUtils.STATE_MSG_PLAYER_BET)
        {
            // Hiding also resets the raise step and closes the slider.
            onHideButtonBet();
        }
    }

    public void onViewMoneyBank(long money)
    {
        // The text is the localized word, a colon, and the short money form, such as "Bank: "
        // followed by the amount.
        txMoneyBank.text = shan_tx_bank + ": " + ShanUtils.getStringViewMoneyShort(money);
    }
}
