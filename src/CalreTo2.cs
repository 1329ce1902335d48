using System.Collections.Generic;
using Sfs2X.Entities;

/// <summary>
/// The 9K2 table's view: the same as CalreTo, with a second deal in each hand.
/// </summary>
public class CalreTo2 : CalreTo
{
    public int NumberCardDeal2 = 1;

    protected override void Start()
    {
        Main9K2 main = GetComponent<Main9K2>();
        bindButtons(main.SliderMoneyRaise, main.ButtonCall, main.buttonRaise, main.Fold, main.Call, main.Raise, main.Tip);
    }

    /// <summary>
    /// The second deal: more cards to every seat still in the hand (for me, the cards beyond those
    /// I hold, or all of myCards when they are only the new ones), then my hand and its new type.
    /// </summary>
    public void startGame2(int dealerPlayerId, List<int> myCards, List<User> players, string typeCard)
    {
        int count = NumberCardDeal2;
        if (IsMePlay && !listPlayerIdFold.Contains(MyPlayerId))
        {
            count = myCards.Count - distributeCard.CountCard(0);
            if (count <= 0)
            {
                count = myCards.Count;
            }
        }
        coroutineDeal = StartCoroutine(dealCards(count, myCards, typeCard));
    }
}
