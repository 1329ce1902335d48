using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The 9K cards: card objects (CardModel) dealt face down from the deck to a seat's spot, turned
/// face up, darkened on a fold, cleared for the next hand. Seats as CalreTo numbers them; 0 is mine.
/// </summary>
public class DistributeCard : MonoBehaviour
{
    public GameObject CardPrefab;
    public Transform TransformDeck;
    public Vector3 cardSpace = new Vector3(0.4f, 0f, 0f);
    public float moveTime = 0.2f;

    private Dictionary<int, List<GameObject>> mapCardSeat = new Dictionary<int, List<GameObject>>();

    List<GameObject> getListCard(int indexSeat)
    {
        if (!mapCardSeat.ContainsKey(indexSeat))
        {
            mapCardSeat.Add(indexSeat, new List<GameObject>());
        }
        return mapCardSeat[indexSeat];
    }

    /// <summary>
    /// Each card of a seat lies one cardSpace right of the one before.
    /// </summary>
    public void DealCard(int indexSeat, Vector3 position)
    {
        List<GameObject> listCard = getListCard(indexSeat);
        GameObject card = Instantiate(CardPrefab);
        card.transform.position = TransformDeck.position;
        CardModel cardModel = card.GetComponent<CardModel>();
        cardModel.isFaceUp = false;
        cardModel.ToggleFace();
        cardModel.setSortingOrder(listCard.Count);
        StartCoroutine(moveCard(card, position + cardSpace * listCard.Count));
        listCard.Add(card);
    }

    public int CountCard(int indexSeat)
    {
        return getListCard(indexSeat).Count;
    }

    /// <summary>
    /// The cards go face up on the seat's last dealt cards: the whole hand, or only the new ones.
    /// </summary>
    public void ShowCards(int indexSeat, List<int> cards)
    {
        List<GameObject> listCard = getListCard(indexSeat);
        int offset = listCard.Count - cards.Count;
        for (int i = 0; i < cards.Count; i++)
        {
            if (offset + i < 0)
            {
                continue;
            }
            CardModel cardModel = listCard[offset + i].GetComponent<CardModel>();
            cardModel.cardIndex = cards[i];
            cardModel.isFaceUp = true;
            cardModel.ToggleFace();
        }
    }

    public void DarkCards(int indexSeat)
    {
        foreach (GameObject card in getListCard(indexSeat))
        {
            card.GetComponent<CardModel>().changeColorCard(true);
        }
    }

    public void ClearSeat(int indexSeat)
    {
        foreach (GameObject card in getListCard(indexSeat))
        {
            Destroy(card);
        }
        mapCardSeat.Remove(indexSeat);
    }

    public void ClearMe()
    {
        ClearSeat(0);
    }

    public void ClearOtherStackCard()
    {
        foreach (int indexSeat in new List<int>(mapCardSeat.Keys))
        {
            if (indexSeat != 0)
            {
                ClearSeat(indexSeat);
            }
        }
    }

    IEnumerator moveCard(GameObject card, Vector3 destination)
    {
        Vector3 from = card.transform.position;
        float time = 0;
        while (card != null && time < moveTime)
        {
            time += Time.deltaTime;
            card.transform.position = Vector3.Lerp(from, destination, time / moveTime);
            yield return null;
        }
        if (card != null)
        {
            card.transform.position = destination;
        }
    }
}
