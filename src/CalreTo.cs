using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The 9K table's view of a round: seats (laid out like ShanPlayerManager: my seat is 0 and the
/// others follow by PlayerId), cards, bet chips and pot, turn countdowns, action panel, raise
/// slider range, auto-action toggles, effects and sounds. Main9K decides and sends; this shows.
/// </summary>
public class CalreTo : MonoBehaviour
{
    // Keys of the finish arrays (cardsForUser, moneyRefund) items.
    public const string KEY_PLAYER_ID = "playerId";
    public const string KEY_CARDS = "cards";
    public const string KEY_TYPE_CARDS = "typecards";
    public const string KEY_MONEY = "money";

    public readonly int AUTO_NOT = 0;
    public readonly int AUTO_FOLD = 1;
    public readonly int AUTO_CALL = 2;
    public readonly int AUTO_ALL_IN = 3;

    public int betMoneyRoom;
    public int TotalSeat = 9;
    public int MyPlayerId;
    public bool IsMyTurn;
    public bool IsMePlay;
    public int MyAuto;
    public long MyMoney;

    /// <summary>PlayerId -> seat object of another player.</summary>
    public Dictionary<int, GameObject> MapUserOther = new Dictionary<int, GameObject>();
    public Dictionary<int, int> PlayerIdMapUserId = new Dictionary<int, int>();

    /// <summary>My own seat, a scene object with a PlayerController.</summary>
    public GameObject Player;
    public GameObject PlayerPrefab;

    // Other players' seats omit seat 0 (seat n uses element n-1); card and chip spots include it.
    public List<Transform> listTransformSeat;
    public List<Transform> listTransformSeat7;
    public List<Transform> listTransformSeat5;
    public List<Transform> listTranformCard;
    public List<Transform> listTranformCard7;
    public List<Transform> listTranformCard5;
    public List<Transform> listTranformChip;
    public List<Transform> listTranformChip7;
    public List<Transform> listTranformChip5;
    public GameObject panelSeat9;
    public GameObject panelSeat7;
    public GameObject panelSeat5;

    public Transform tranformMainChip;
    public Text TextTotalMoney;
    /// <summary>A chip with a Text child for its amount.</summary>
    public GameObject ChipPrefab;
    /// <summary>A label with a Text child: hand type and money results under a seat.</summary>
    public GameObject LabelPrefab;
    public Vector3 deltaLabel = new Vector3(0f, -1f, 0f);

    public GameObject PanelAction;
    public GameObject PanelAuto;
    public Button ButtonFold;
    public Button ButtonTip;
    public Toggle ToggleAutoFold;
    public Toggle ToggleAutoCall;
    public Toggle ToggleAutoAllIn;

    public ChatController chatController;
    public CalreToSound calreToSound;
    public CalreToAnimation calreToAnimation;

    public float dealTime = 0.15f;
    public float chipMoveTime = 0.3f;
    public int NumberCardDeal = 3;

    protected DistributeCard distributeCard;
    protected Slider sliderMoneyRaise;

    private Dictionary<int, int> mapPlayerIdWithSeat = new Dictionary<int, int>();
    private Dictionary<int, long> mapBetMoney = new Dictionary<int, long>();
    private Dictionary<int, GameObject> mapChipBet = new Dictionary<int, GameObject>();
    protected List<int> listPlayerIdPlaying = new List<int>();
    protected List<int> listPlayerIdFold = new List<int>();
    private List<GameObject> listLabel = new List<GameObject>();
    private PlayerController playerCountDown;
    protected Coroutine coroutineDeal;
    private GameObject labelTypeCardMe;
    private long totalMoney;

    void Awake()
    {
        distributeCard = GetComponent<DistributeCard>();
    }

    protected virtual void Start()
    {
        Main9K main = GetComponent<Main9K>();
        bindButtons(main.SliderMoneyRaise, main.ButtonCall, main.buttonRaise, main.Fold, main.Call, main.Raise, main.Tip);
    }

    /// <summary>
    /// The action buttons call the table script's handlers, which send the requests. Each auto
    /// toggle chooses its action ahead; switching one on switches the others off.
    /// </summary>
    protected void bindButtons(Slider slider, Button buttonCall, Button buttonRaise, UnityAction fold, UnityAction call, UnityAction raise, UnityAction tip)
    {
        sliderMoneyRaise = slider;
        ButtonFold.onClick.AddListener(fold);
        buttonCall.onClick.AddListener(call);
        buttonRaise.onClick.AddListener(raise);
        ButtonTip.onClick.AddListener(tip);
        ToggleAutoFold.onValueChanged.AddListener(isOn => onToggleAuto(AUTO_FOLD, isOn));
        ToggleAutoCall.onValueChanged.AddListener(isOn => onToggleAuto(AUTO_CALL, isOn));
        ToggleAutoAllIn.onValueChanged.AddListener(isOn => onToggleAuto(AUTO_ALL_IN, isOn));
    }

    void onToggleAuto(int auto, bool isOn)
    {
        if (isOn)
        {
            MyAuto = auto;
            if (auto != AUTO_FOLD) ToggleAutoFold.isOn = false;
            if (auto != AUTO_CALL) ToggleAutoCall.isOn = false;
            if (auto != AUTO_ALL_IN) ToggleAutoAllIn.isOn = false;
        }
        else if (MyAuto == auto)
        {
            MyAuto = AUTO_NOT;
        }
    }

    public void ToggleButtonLeftOff()
    {
        MyAuto = AUTO_NOT;
        ToggleAutoFold.isOn = false;
        ToggleAutoCall.isOn = false;
        ToggleAutoAllIn.isOn = false;
    }

    #region Seats
    /// <summary>
    /// Seats me first (the seat map is built from my PlayerId), then the others. A spectator has no
    /// PlayerId: the seats then start from the last PlayerId and my seat stays hidden.
    /// </summary>
    public void viewUserOnDeck(User me, List<User> players)
    {
        panelSeat5.SetActive(TotalSeat == 5);
        panelSeat7.SetActive(TotalSeat == 7);
        panelSeat9.SetActive(TotalSeat != 5 && TotalSeat != 7);

        MyPlayerId = me.PlayerId;
        IsMePlay = me.PlayerId > 0;
        genMapPlayerIdWithSeat(IsMePlay ? me.PlayerId : TotalSeat);

        PlayerController playerController = Player.GetComponent<PlayerController>();
        playerController.isMoneyInDeck = true;
        playerController.IndexSeat = 0;
        playerController.PlayerSmartFox = me;
        playerController.viewInfo();
        Player.SetActive(IsMePlay);
        MyMoney = getMoneyUser(me);
        chatController.addUserToDeck(me.Id, Player);

        PanelAction.SetActive(false);
        PanelAuto.SetActive(false);
        TextTotalMoney.text = string.Empty;

        foreach (User user in players)
        {
            if (!user.IsItMe)
            {
                cloneViewOtherPlayer(getSeatIndexByPlayerId(user.PlayerId), user);
            }
        }
    }

    /// <summary>
    /// Same rotation as ShanPlayerManager: with 5 seats and my PlayerId 4: 4→0, 5→1, 1→2, 2→3, 3→4.
    /// </summary>
    void genMapPlayerIdWithSeat(int playerIdUserMe)
    {
        mapPlayerIdWithSeat.Clear();
        mapPlayerIdWithSeat.Add(playerIdUserMe, 0);
        for (int i = 1; i < TotalSeat; i++)
        {
            if (playerIdUserMe == TotalSeat)
            {
                playerIdUserMe = 0;
            }
            mapPlayerIdWithSeat.Add(++playerIdUserMe, i);
        }
    }

    /// <summary>
    /// An unknown PlayerId returns 0, my own seat.
    /// </summary>
    public int getSeatIndexByPlayerId(int playerId)
    {
        int indexSeat = 0;
        mapPlayerIdWithSeat.TryGetValue(playerId, out indexSeat);
        return indexSeat;
    }

    /// <summary>
    /// Users without a PlayerId (spectators) and seats already shown get no new view.
    /// </summary>
    public void cloneViewOtherPlayer(int indexSeat, User userOther)
    {
        if (userOther.PlayerId <= 0 || MapUserOther.ContainsKey(userOther.PlayerId))
        {
            return;
        }
        GameObject playerOther = Instantiate(PlayerPrefab);
        playerOther.name = "player_other_" + userOther.PlayerId;
        playerOther.transform.position = getPosPlayerOther(indexSeat);
        playerOther.transform.localScale = HiloUtils.Scale_Player_Other;
        playerOther.SetActive(true);
        PlayerController playerController = playerOther.GetComponent<PlayerController>();
        playerController.isMoneyInDeck = true;
        playerController.IndexSeat = indexSeat;
        playerController.PlayerSmartFox = userOther;
        playerController.viewInfo();
        MapUserOther.Add(userOther.PlayerId, playerOther);
        chatController.addUserToDeck(userOther.Id, playerOther);
    }

    /// <summary>
    /// Main9K has already removed the seat view; the seat's cards and bet go with it. A user with
    /// no PlayerId (a spectator) had no seat.
    /// </summary>
    public void UserExitRoom(int playerId)
    {
        if (playerId <= 0)
        {
            return;
        }
        distributeCard.ClearSeat(getSeatIndexByPlayerId(playerId));
        if (mapChipBet.ContainsKey(playerId))
        {
            Destroy(mapChipBet[playerId]);
            mapChipBet.Remove(playerId);
        }
        mapBetMoney.Remove(playerId);
        listPlayerIdPlaying.Remove(playerId);
    }

    Vector3 getPosPlayerOther(int index)
    {
        if (index == 0)
        {
            return Player.transform.position;
        }
        Vector3 pos = Vector3.zero;
        List<Transform> list = chooseList(listTransformSeat5, listTransformSeat7, listTransformSeat);
        if (index <= list.Count)
        {
            pos = list[index - 1].position;
            pos.y -= HiloUtils.Delta_Y_Avatar;
            pos.z = 0;
        }
        return pos;
    }

    List<Transform> chooseList(List<Transform> list5, List<Transform> list7, List<Transform> list9)
    {
        if (TotalSeat == 5) return list5;
        if (TotalSeat == 7) return list7;
        return list9;
    }

    Vector3 getPosInList(List<Transform> list, int playerId)
    {
        int indexSeat = getSeatIndexByPlayerId(playerId);
        Vector3 pos = Vector3.zero;
        if (indexSeat < list.Count)
        {
            pos = list[indexSeat].position;
            pos.z = 0;
        }
        return pos;
    }

    protected Vector3 getPosCardByPlayerId(int playerId)
    {
        return getPosInList(chooseList(listTranformCard5, listTranformCard7, listTranformCard), playerId);
    }

    Vector3 getPosChipByPlayerId(int playerId)
    {
        return getPosInList(chooseList(listTranformChip5, listTranformChip7, listTranformChip), playerId);
    }

    Vector3 getPosPlayerByPlayerId(int playerId)
    {
        PlayerController playerController = getPlayerController(playerId);
        return playerController != null ? playerController.transform.position : Vector3.zero;
    }

    PlayerController getPlayerController(int playerId)
    {
        if (MyPlayerId > 0 && playerId == MyPlayerId)
        {
            return Player.GetComponent<PlayerController>();
        }
        GameObject seat;
        if (MapUserOther.TryGetValue(playerId, out seat) && seat != null)
        {
            return seat.GetComponent<PlayerController>();
        }
        return null;
    }

    /// <summary>
    /// The in-game money of the player info variable, else the account money.
    /// </summary>
    long getMoneyUser(User user)
    {
        if (user.ContainsVariable(ConstantData.USER_VARIABLE_PLAYER_INFO))
        {
            ISFSObject playerInfo = (ISFSObject)user.GetVariable(ConstantData.USER_VARIABLE_PLAYER_INFO).Value;
            return playerInfo.GetLong(ConstantData.USER_VARIABLE_PLAYER_INFO_MONEY_INGAME);
        }
        if (user.ContainsVariable(ConstantData.USER_VARIABLE_MONEY))
        {
            return (long)(double)user.GetVariable(ConstantData.USER_VARIABLE_MONEY).Value;
        }
        return 0;
    }

    public void updateMoneyUserOndeck(List<User> players)
    {
        foreach (User user in players)
        {
            long money = getMoneyUser(user);
            if (user.IsItMe)
            {
                MyMoney = money;
            }
            PlayerController playerController = getPlayerController(user.PlayerId);
            if (playerController != null)
            {
                playerController.updateMoneyWithAnimation(money);
            }
        }
    }
    #endregion

    #region Hand
    /// <summary>
    /// New hand: clears the last one, takes the stake (the room's moneyReq, the bet in force) from
    /// every player into the pot and deals, starting after the dealer's seat; then my cards and hand
    /// type show.
    /// </summary>
    public void startGame(int dealerPlayerId, List<int> myCards, List<User> players, string typeCard)
    {
        resetGame();
        betMoneyRoom = SmartFoxConnection.Connection.LastJoinedRoom.GetVariable("moneyReq").GetIntValue();
        IsMePlay = MyPlayerId > 0 && myCards.Count > 0;
        foreach (User user in players)
        {
            if (user.PlayerId > 0)
            {
                listPlayerIdPlaying.Add(user.PlayerId);
            }
        }
        listPlayerIdPlaying.Sort((a, b) => dealOrder(a, dealerPlayerId).CompareTo(dealOrder(b, dealerPlayerId)));

        calreToAnimation.showStart(Vector3.zero);
        foreach (int playerId in listPlayerIdPlaying)
        {
            totalMoney += betMoneyRoom;
            StartCoroutine(moveChip(getPosPlayerByPlayerId(playerId), tranformMainChip.position, betMoneyRoom));
        }
        TextTotalMoney.text = "$" + TextUtils.FormatMoney(totalMoney);
        updateMoneyUserOndeck(players);
        PanelAuto.SetActive(IsMePlay);

        coroutineDeal = StartCoroutine(dealCards(IsMePlay ? myCards.Count : NumberCardDeal, myCards, typeCard));
    }

    int dealOrder(int playerId, int dealerPlayerId)
    {
        return (getSeatIndexByPlayerId(playerId) - getSeatIndexByPlayerId(dealerPlayerId) - 1 + 2 * TotalSeat) % TotalSeat;
    }

    /// <summary>
    /// Deals count cards face down to every seat still in the hand, one round of seats at a time,
    /// then turns my cards face up.
    /// </summary>
    protected IEnumerator dealCards(int count, List<int> myCards, string typeCard)
    {
        calreToAnimation.runDealer();
        calreToSound.startSoundActionDisCards();
        for (int i = 0; i < count; i++)
        {
            foreach (int playerId in listPlayerIdPlaying)
            {
                if (!listPlayerIdFold.Contains(playerId))
                {
                    distributeCard.DealCard(getSeatIndexByPlayerId(playerId), getPosCardByPlayerId(playerId));
                    yield return new WaitForSeconds(dealTime);
                }
            }
        }
        calreToSound.stopSoundAction();
        calreToAnimation.stopDealer();
        if (IsMePlay && !listPlayerIdFold.Contains(MyPlayerId))
        {
            distributeCard.ShowCards(0, myCards);
            calreToSound.startSoundFlip();
            if (labelTypeCardMe != null)
            {
                Destroy(labelTypeCardMe);
            }
            labelTypeCardMe = showLabel(MyPlayerId, typeCard);
        }
    }

    void resetGame()
    {
        if (coroutineDeal != null)
        {
            StopCoroutine(coroutineDeal);
        }
        distributeCard.ClearMe();
        distributeCard.ClearOtherStackCard();
        foreach (GameObject chip in mapChipBet.Values)
        {
            Destroy(chip);
        }
        foreach (GameObject label in listLabel)
        {
            Destroy(label);
        }
        mapChipBet.Clear();
        mapBetMoney.Clear();
        listLabel.Clear();
        listPlayerIdPlaying.Clear();
        listPlayerIdFold.Clear();
        totalMoney = 0;
        stopCountDown();
        IsMyTurn = false;
        PanelAction.SetActive(false);
        Player.GetComponent<PlayerController>().onUnDimPlayer();
        foreach (GameObject seat in MapUserOther.Values)
        {
            if (seat != null) seat.GetComponent<PlayerController>().onUnDimPlayer();
        }
    }

    /// <summary>
    /// A turn: the countdown runs on that seat. On mine (me not null) the action panel shows and
    /// the raise slider runs up to my money.
    /// </summary>
    public void beginStep(User me, int playerId, int time)
    {
        stopCountDown();
        playerCountDown = getPlayerController(playerId);
        if (playerCountDown != null)
        {
            playerCountDown.loadCountDown(time);
        }
        IsMyTurn = me != null;
        if (IsMyTurn)
        {
            MyMoney = getMoneyUser(me);
            sliderMoneyRaise.maxValue = MyMoney;
            sliderMoneyRaise.value = 0;
        }
        PanelAction.SetActive(IsMyTurn);
    }

    void stopCountDown()
    {
        if (playerCountDown != null)
        {
            playerCountDown.stopCountDown(0f);
            playerCountDown = null;
        }
    }

    /// <summary>
    /// After a player's action the turn is over: countdown stops, my action panel hides.
    /// </summary>
    void endStep(int playerId)
    {
        stopCountDown();
        if (playerId == MyPlayerId)
        {
            IsMyTurn = false;
            PanelAction.SetActive(false);
        }
    }

    public void follow(int playerId, int userId, long raiseMoney, List<User> players)
    {
        endStep(playerId);
        addBet(playerId, raiseMoney);
        updateMoneyUserOndeck(players);
    }

    /// <summary>
    /// Like follow; a raise that leaves the player without money shows the all-in effect.
    /// </summary>
    public void raiseMoney(int playerId, int userId, long raiseMoney, List<User> players)
    {
        endStep(playerId);
        addBet(playerId, raiseMoney);
        updateMoneyUserOndeck(players);
        foreach (User user in players)
        {
            if (user.PlayerId == playerId && getMoneyUser(user) <= 0)
            {
                calreToAnimation.ShowAllIn(getPosPlayerByPlayerId(playerId));
            }
        }
    }

    /// <summary>
    /// A fold dims the seat and darkens its cards.
    /// </summary>
    public void cancel(int playerId, int userId)
    {
        endStep(playerId);
        if (!listPlayerIdFold.Contains(playerId))
        {
            listPlayerIdFold.Add(playerId);
        }
        PlayerController playerController = getPlayerController(playerId);
        if (playerController != null)
        {
            playerController.onDimPlayer();
        }
        distributeCard.DarkCards(getSeatIndexByPlayerId(playerId));
        calreToSound.startSoundFold();
        if (playerId == MyPlayerId)
        {
            PanelAuto.SetActive(false);
        }
    }

    void addBet(int playerId, long money)
    {
        if (money <= 0)
        {
            return;
        }
        long bet = 0;
        mapBetMoney.TryGetValue(playerId, out bet);
        bet += money;
        mapBetMoney[playerId] = bet;

        Vector3 posChip = getPosChipByPlayerId(playerId);
        StartCoroutine(moveChip(getPosPlayerByPlayerId(playerId), posChip, money));
        if (!mapChipBet.ContainsKey(playerId))
        {
            GameObject chip = Instantiate(ChipPrefab);
            chip.transform.position = posChip;
            mapChipBet.Add(playerId, chip);
        }
        mapChipBet[playerId].GetComponentInChildren<Text>().text = TextUtils.FormatMoney(bet);
        calreToSound.startSoundMoveChipOne();
    }

    /// <summary>
    /// End of a betting circle: every seat's bet goes to the pot.
    /// </summary>
    public void endCircle()
    {
        foreach (int playerId in mapBetMoney.Keys)
        {
            totalMoney += mapBetMoney[playerId];
            StartCoroutine(moveChip(getPosChipByPlayerId(playerId), tranformMainChip.position, mapBetMoney[playerId]));
        }
        foreach (GameObject chip in mapChipBet.Values)
        {
            Destroy(chip);
        }
        mapBetMoney.Clear();
        mapChipBet.Clear();
        TextTotalMoney.text = "$" + TextUtils.FormatMoney(totalMoney);
        calreToSound.startSoundMoveChipOne();
    }

    /// <summary>
    /// Shows every hand and its type, the winner with the money won, and the refunds.
    /// winner is the winner's PlayerId.
    /// </summary>
    public void finishGame(int winner, long winMoney, ISFSArray cardsForUser, ISFSArray moneyRefund, List<User> players)
    {
        endCircle();
        stopCountDown();
        IsMyTurn = false;
        PanelAction.SetActive(false);
        PanelAuto.SetActive(false);

        for (int i = 0; i < cardsForUser.Size(); i++)
        {
            ISFSObject item = cardsForUser.GetSFSObject(i);
            int playerId = item.GetInt(KEY_PLAYER_ID);
            ISFSArray arrCards = item.GetSFSArray(KEY_CARDS);
            List<int> cards = new List<int>();
            for (int j = 0; j < arrCards.Size(); j++)
            {
                cards.Add(arrCards.GetInt(j));
            }
            distributeCard.ShowCards(getSeatIndexByPlayerId(playerId), cards);
            if (playerId != MyPlayerId || !IsMePlay)
            {
                showLabel(playerId, item.GetUtfString(KEY_TYPE_CARDS));
            }
        }
        calreToSound.startSoundFlip();

        Vector3 posWinner = getPosPlayerByPlayerId(winner);
        calreToAnimation.showWinner(posWinner);
        showLabel(winner, "+$" + TextUtils.FormatMoney(winMoney));
        StartCoroutine(moveChip(tranformMainChip.position, posWinner, winMoney));
        if (IsMePlay)
        {
            if (winner == MyPlayerId)
            {
                calreToAnimation.showWin(Player.transform.position);
            }
            else
            {
                calreToAnimation.showLose(Player.transform.position);
            }
        }

        if (moneyRefund != null)
        {
            for (int i = 0; i < moneyRefund.Size(); i++)
            {
                ISFSObject item = moneyRefund.GetSFSObject(i);
                int playerId = item.GetInt(KEY_PLAYER_ID);
                long money = item.GetLong(KEY_MONEY);
                showLabel(playerId, "+$" + TextUtils.FormatMoney(money));
                StartCoroutine(moveChip(tranformMainChip.position, getPosPlayerByPlayerId(playerId), money));
            }
        }
        totalMoney = 0;
        TextTotalMoney.text = string.Empty;
        updateMoneyUserOndeck(players);
    }

    /// <summary>
    /// A tip goes from the player's seat to the dealer, and the player's money is shown again.
    /// </summary>
    public void sendTip(int playerId, long money, User me)
    {
        StartCoroutine(moveChip(getPosPlayerByPlayerId(playerId), calreToAnimation.Dealer.transform.position, money));
        calreToSound.startSoundMoveChipOne();
        PlayerController playerController = getPlayerController(playerId);
        if (playerId == MyPlayerId)
        {
            MyMoney = getMoneyUser(me);
        }
        if (playerController != null)
        {
            playerController.updateMoneyWithAnimation(getMoneyUser(playerController.PlayerSmartFox));
        }
    }
    #endregion

    /// <summary>
    /// A text under the seat's cards (hand type, money won); cleared at the next hand.
    /// </summary>
    GameObject showLabel(int playerId, string text)
    {
        GameObject label = Instantiate(LabelPrefab);
        label.transform.position = getPosCardByPlayerId(playerId) + deltaLabel;
        label.GetComponentInChildren<Text>().text = text;
        listLabel.Add(label);
        return label;
    }

    /// <summary>
    /// A chip showing money flies from one point to another, then goes.
    /// </summary>
    IEnumerator moveChip(Vector3 from, Vector3 to, long money)
    {
        GameObject chip = Instantiate(ChipPrefab);
        chip.transform.position = from;
        chip.GetComponentInChildren<Text>().text = TextUtils.FormatMoney(money);
        float time = 0;
        while (time < chipMoveTime)
        {
            time += Time.deltaTime;
            chip.transform.position = Vector3.Lerp(from, to, time / chipMoveTime);
            yield return null;
        }
        Destroy(chip);
    }
}
