using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cards on the table: one card stack per player (PokdengStackCardNewController with a
/// CardModel per card, faces from listSpriteCard by card value), the point label per player, and
/// the round's result marks (win, lose, xN, money won or lost) placed at the seat positions given.
/// Cards are dealt closed. This client turns its own over (CardFlipper) with a tap on its stack
/// while the hint (handSelectCard) shows, else when the draw time ends; the others' open when shown.
/// </summary>
public class ShanDistributeCard : MonoBehaviour
{
    public List<Sprite> listSpriteCard;
    public Sprite spriteCardBack;
    public GameObject handSelectCard;

    public float TimeAnimaShowCard = 0.5f;
    public float timeDistributeOneCard = 0.1f;
    public float deltaXCard = 0.3f;
    public float tapRadius = 1f;
    public AnimationCurve flipCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 0), new Keyframe(1, 1));

    private bool isDistributeDone;
    public bool IsDistributeDone { get { return isDistributeDone; } }

    private int playerIdMe = -1;
    private int pointCardMe = -1;

    private Dictionary<int, PokdengStackCardNewController> mapStackCard =
        new Dictionary<int, PokdengStackCardNewController>();
    private Dictionary<int, PokdengPointCardController> mapPointCard =
        new Dictionary<int, PokdengPointCardController>();
    private Dictionary<int, int> mapCountCard = new Dictionary<int, int>();
    private List<GameObject> listWinLose = new List<GameObject>();
    private List<GameObject> listResult = new List<GameObject>();

    void Start()
    {
        handSelectCard.SetActive(false);
    }

    /// <summary>
    /// A tap on this client's stack while the hint shows turns its cards over.
    /// </summary>
    void Update()
    {
        PokdengStackCardNewController stack;
        if (Input.GetMouseButtonDown(0) && handSelectCard.activeSelf && mapStackCard.TryGetValue(playerIdMe, out stack)
            && Vector2.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), stack.transform.position) < tapRadius)
        {
            openCardsMe();
        }
    }

    /// <summary>
    /// Deals two cards a player, one card at a time, in the order of mapPlayerAndPosCard.
    /// listCardIndex holds this client's two cards.
    /// </summary>
    public void animationDistributeCardSort(List<int> listCardIndex, int playerIdMe,
        Dictionary<int, Vector3> mapPlayerAndPosCard)
    {
        this.playerIdMe = playerIdMe;
        isDistributeDone = false;
        StartCoroutine(distributeCard(listCardIndex, mapPlayerAndPosCard));
    }

    IEnumerator distributeCard(List<int> listCardIndex, Dictionary<int, Vector3> mapPlayerAndPosCard)
    {
        for (int i = 0; i < 2; i++)
        {
            foreach (var pair in mapPlayerAndPosCard)
            {
                var stack = getStackCard(pair.Key, pair.Value);
                // A hand shown during the deal (a shan) already holds its cards.
                if (stack.transform.childCount < 2)
                {
                    addCard(stack, pair.Key == playerIdMe ? listCardIndex[i] : 0);
                }
                yield return new WaitForSeconds(timeDistributeOneCard);
            }
        }
        foreach (var playerId in mapPlayerAndPosCard.Keys)
        {
            mapStackCard[playerId].onShow2Card();
        }
        handSelectCard.SetActive(mapPlayerAndPosCard.ContainsKey(playerIdMe));
        isDistributeDone = true;
    }

    public void setCountCardUser(int playerId, int count)
    {
        mapCountCard[playerId] = count;
    }

    public int getCountCardCurrentUser(int playerId)
    {
        int count;
        mapCountCard.TryGetValue(playerId, out count);
        return count;
    }

    public bool isAllUser2Card()
    {
        foreach (int count in mapCountCard.Values)
        {
            if (count != 2) return false;
        }
        return true;
    }

    /// <summary>
    /// True when every player but the dealer holds three cards.
    /// </summary>
    public bool isAllUser3Card(int playerIdDealer)
    {
        foreach (var pair in mapCountCard)
        {
            if (pair.Key != playerIdDealer && pair.Value != 3) return false;
        }
        return true;
    }

    /// <summary>
    /// When the draw phase's time is up this client's hand opens.
    /// </summary>
    public void onShowLastCardMeWithTime(float time, int playerId)
    {
        playerIdMe = playerId;
        StartCoroutine(showLastCardMe(time));
    }

    IEnumerator showLastCardMe(float time)
    {
        yield return new WaitForSeconds(time);
        openCardsMe();
    }

    /// <summary>
    /// Turns this client's closed cards over; the table shows the point once they are open, of
    /// three cards after a draw.
    /// </summary>
    void openCardsMe()
    {
        PokdengStackCardNewController stack;
        if (mapStackCard.TryGetValue(playerIdMe, out stack))
        {
            for (int i = 0; i < stack.transform.childCount; i++)
            {
                CardModel card = stack.transform.GetChild(i).GetComponent<CardModel>();
                if (!card.isFaceUp)
                {
                    card.isFaceUp = true;
                    card.GetComponent<CardFlipper>().FlipCard(spriteCardBack, card.faces[card.cardIndex], card.cardIndex);
                    stack.eventFlipCard();
                }
            }
            if (stack.transform.childCount > 2)
            {
                ShanGameState.Instance.onUpdatePointCard3Up();
            }
            else
            {
                ShanGameState.Instance.onShowPointOneCardUp();
            }
        }
    }

    /// <summary>
    /// This client's third card, closed until opened: a two-card point still waiting is dropped.
    /// </summary>
    public void animationOneMoreCardMeNew(List<int> listCardIndex, int pointCard, int playerId)
    {
        playerIdMe = playerId;
        var stack = getStackCard(playerId, Vector3.zero);
        stack.onXoeBai3OneMoreCard();
        while (stack.transform.childCount < listCardIndex.Count)
        {
            addCard(stack, listCardIndex[stack.transform.childCount]);
        }
        ShanGameState.Instance.StopShowPointOneCardUp();
        handSelectCard.SetActive(true);
    }

    /// <summary>
    /// Another player's third card, closed.
    /// </summary>
    public void animationOneMoreCardOtherNew(int playerId)
    {
        var stack = getStackCard(playerId, Vector3.zero);
        stack.onXoeBai3OneMoreCard();
        addCard(stack, 0);
    }

    /// <summary>
    /// Opens a player's hand (mine needs no tap then). A player with no stack yet gets one at pos.
    /// </summary>
    public void animationShowCardNew(int playerId, List<int> listCardIndex, Vector3 pos, bool isMe)
    {
        if (isMe)
        {
            handSelectCard.SetActive(false);
        }
        var stack = getStackCard(playerId, pos);
        while (stack.transform.childCount < listCardIndex.Count)
        {
            addCard(stack, 0);
        }
        openCards(stack, listCardIndex);
    }

    public void viewPointCard(Vector3 pos, int pointCard, bool isMe, int playerId)
    {
        if (isMe)
        {
            playerIdMe = playerId;
            pointCardMe = pointCard;
        }
        var point = getPointCard(playerId);
        point.transform.position = pos;
        // My point waits while my cards wait to be opened.
        point.gameObject.SetActive(!isMe || !handSelectCard.activeSelf);
        point.viewPointCard(pointCard);
    }

    public void updatePointCard(int playerId, int pointCard)
    {
        if (playerId == playerIdMe)
        {
            pointCardMe = pointCard;
        }
        var point = getPointCard(playerId);
        point.gameObject.SetActive(true);
        point.viewPointCard(pointCard);
    }

    public void onShowPointMeNow(int playerId)
    {
        if (pointCardMe >= 0)
        {
            updatePointCard(playerId, pointCardMe);
        }
    }

    public void viewXCountChip(Vector3 pos, bool isMe, int countNhanWin)
    {
        if (countNhanWin > 0)
        {
            listResult.Add(createLabel("x_count_chip", "x" + countNhanWin, pos));
        }
    }

    public void viewYouWin(Vector3 pos, bool isMe)
    {
        listWinLose.Add(createLabel("you_win", "Win", pos));
    }

    /// <summary>
    /// The lose mark at the seat, and the player's cards darkened.
    /// </summary>
    public void viewYouLose(Vector3 pos, int playerId, bool isMe)
    {
        listWinLose.Add(createLabel("you_lose", "Lose", pos));
        darkenCards(playerId);
    }

    public void viewMeLose()
    {
        darkenCards(playerIdMe);
    }

    public void hideWinCloseAnim()
    {
        foreach (GameObject obj in listWinLose)
        {
            if (obj != null) Destroy(obj);
        }
        listWinLose.Clear();
    }

    public void onShowMoneyResultAdd(Vector3 pos, long money)
    {
        listResult.Add(createLabel("money_result", "+" + ShanUtils.getStringViewMoneyShort(money), pos));
    }

    public void onShowMoneyResultReturn(Vector3 pos, long money)
    {
        listResult.Add(createLabel("money_result", ShanUtils.getStringViewMoneyShort(money), pos));
    }

    public void onShowMoneyResultSub(Vector3 pos, long money)
    {
        listResult.Add(createLabel("money_result", "-" + ShanUtils.getStringViewMoneyShort(money), pos));
    }

    /// <summary>
    /// Clears the table's cards, points and marks for a new round.
    /// </summary>
    public void Reset()
    {
        StopAllCoroutines();
        foreach (var stack in mapStackCard.Values)
        {
            if (stack != null) Destroy(stack.gameObject);
        }
        foreach (var point in mapPointCard.Values)
        {
            if (point != null) Destroy(point.gameObject);
        }
        foreach (GameObject obj in listResult)
        {
            if (obj != null) Destroy(obj);
        }
        hideWinCloseAnim();
        mapStackCard.Clear();
        mapPointCard.Clear();
        mapCountCard.Clear();
        listResult.Clear();
        pointCardMe = -1;
        handSelectCard.SetActive(false);
    }

    PokdengStackCardNewController getStackCard(int playerId, Vector3 pos)
    {
        PokdengStackCardNewController stack;
        if (!mapStackCard.TryGetValue(playerId, out stack))
        {
            GameObject stackObj = new GameObject("stack_card_" + playerId);
            stackObj.transform.position = pos;
            stack = stackObj.AddComponent<PokdengStackCardNewController>();
            stack.animator = stackObj.AddComponent<Animator>();
            mapStackCard.Add(playerId, stack);
        }
        return stack;
    }

    void addCard(PokdengStackCardNewController stack, int cardIndex)
    {
        GameObject cardObj = new GameObject("card");
        cardObj.AddComponent<SpriteRenderer>();
        CardModel card = cardObj.AddComponent<CardModel>();
        card.faces = listSpriteCard.ToArray();
        card.cardBack = spriteCardBack;
        card.cardIndex = cardIndex;
        cardObj.AddComponent<CardFlipper>().animationCurve = flipCurve;
        int order = stack.transform.childCount;
        cardObj.transform.SetParent(stack.transform);
        cardObj.transform.localPosition = new Vector3(order * deltaXCard, 0, 0);
        card.setSortingOrder(order);
        card.ToggleFace();
    }

    /// <summary>
    /// Turns the stack's cards face up, with the values given (null keeps the values they hold).
    /// </summary>
    void openCards(PokdengStackCardNewController stack, List<int> listCardIndex)
    {
        for (int i = 0; i < stack.transform.childCount; i++)
        {
            CardModel card = stack.transform.GetChild(i).GetComponent<CardModel>();
            if (listCardIndex != null && i < listCardIndex.Count)
            {
                card.cardIndex = listCardIndex[i];
            }
            card.isFaceUp = true;
        }
        stack.onShowCard();
        // No clip plays, so the stack's animation events are called here.
        stack.eventOnShowCard();
        stack.eventFlipCard();
    }

    void darkenCards(int playerId)
    {
        PokdengStackCardNewController stack;
        if (mapStackCard.TryGetValue(playerId, out stack))
        {
            for (int i = 0; i < stack.transform.childCount; i++)
            {
                stack.transform.GetChild(i).GetComponent<CardModel>().changeColorCard(true);
            }
        }
    }

    PokdengPointCardController getPointCard(int playerId)
    {
        PokdengPointCardController point;
        if (!mapPointCard.TryGetValue(playerId, out point))
        {
            GameObject pointObj = new GameObject("point_card_" + playerId);
            PokdengStackCardNewController stack;
            if (mapStackCard.TryGetValue(playerId, out stack))
            {
                pointObj.transform.position = stack.transform.position;
            }
            Text txPoint = pointObj.AddComponent<Text>();
            point = pointObj.AddComponent<PokdengPointCardController>();
            point.txViewPoint = txPoint;
            mapPointCard.Add(playerId, point);
        }
        return point;
    }

    GameObject createLabel(string name, string text, Vector3 pos)
    {
        GameObject label = new GameObject(name);
        label.transform.position = pos;
        label.AddComponent<Text>().text = text;
        return label;
    }
}
