using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chips on the table: each player's bet at their seat, the bank pile in the middle (at
/// ChipDealer), and the chips that move between seats and the bank when the round is settled.
/// Every chip shows its amount as short money text.
/// </summary>
public class ShanChipManager : MonoBehaviour
{
    /// <summary>
    /// Marks the bank's place on the table; ShanGameState creates it in Start.
    /// </summary>
    public GameObject ChipDealer;

    public GameObject chipBank;
    public Text txChipBank;

    public float timeMoveChip = 0.5f;

    /// <summary>
    /// The bet drawn for each player this round, by PlayerId.
    /// </summary>
    public Dictionary<int, long> mapPlayerMoneyBetDrawed = new Dictionary<int, long>();

    private Dictionary<int, GameObject> mapChipBet = new Dictionary<int, GameObject>();
    private List<GameObject> listChipMoving = new List<GameObject>();

    void Start()
    {
        clearChipBank();
    }

    public void onDrawMoneyBet(int playerId, long moneyBet, Vector3 posBet, Vector3 posChip)
    {
        GameObject chip = createChip("chip_bet_" + playerId, moneyBet, posBet);
        mapChipBet[playerId] = chip;
        mapPlayerMoneyBetDrawed[playerId] = moneyBet;
        StartCoroutine(moveChip(chip, posChip, false));
    }

    public long getChipBetedByPlayer(int playerId)
    {
        long money;
        mapPlayerMoneyBetDrawed.TryGetValue(playerId, out money);
        return money;
    }

    /// <summary>
    /// The dealer's bank goes from the dealer's seat to the middle of the table.
    /// </summary>
    public void onDrawMoneyDealerBet(long money, Vector3 posDealer)
    {
        GameObject chip = createChip("chip_dealer_bet", money, posDealer);
        listChipMoving.Add(chip);
        StartCoroutine(moveChip(chip, ChipDealer.transform.position, true));
        onDrawMoneyBank(money);
    }

    public void onDrawMoneyBank(long money)
    {
        chipBank.transform.position = ChipDealer.transform.position;
        chipBank.SetActive(money > 0);
        txChipBank.text = ShanUtils.getStringViewMoneyShort(money);
    }

    /// <summary>
    /// A winner's stake goes back to the player.
    /// </summary>
    public void onDrawChipBetBackToUser(int playerId, Vector3 posPlayer)
    {
        GameObject chip;
        if (mapChipBet.TryGetValue(playerId, out chip))
        {
            mapChipBet.Remove(playerId);
            StartCoroutine(moveChip(chip, posPlayer, true));
        }
    }

    /// <summary>
    /// Winnings go from the bank to the player.
    /// </summary>
    public void onPayBackToUser(Vector3 posPlayer, long money)
    {
        GameObject chip = createChip("chip_pay_back", money, ChipDealer.transform.position);
        listChipMoving.Add(chip);
        StartCoroutine(moveChip(chip, posPlayer, true));
    }

    /// <summary>
    /// A loser's stake goes to the bank.
    /// </summary>
    public void onDrawChipBetToBank(int playerId)
    {
        GameObject chip;
        if (mapChipBet.TryGetValue(playerId, out chip))
        {
            mapChipBet.Remove(playerId);
            StartCoroutine(moveChip(chip, ChipDealer.transform.position, true));
        }
    }

    /// <summary>
    /// What is left of the bank goes back to the dealer.
    /// </summary>
    public void onDrawMoneyBankBackToDealer(long money, Vector3 posDealer)
    {
        GameObject chip = createChip("chip_bank_back", money, ChipDealer.transform.position);
        listChipMoving.Add(chip);
        StartCoroutine(moveChip(chip, posDealer, true));
        chipBank.SetActive(false);
    }

    public void clearChipBank()
    {
        chipBank.SetActive(false);
        txChipBank.text = string.Empty;
    }

    public void Reset()
    {
        StopAllCoroutines();
        foreach (GameObject chip in mapChipBet.Values)
        {
            if (chip != null) Destroy(chip);
        }
        foreach (GameObject chip in listChipMoving)
        {
            if (chip != null) Destroy(chip);
        }
        mapChipBet.Clear();
        listChipMoving.Clear();
        mapPlayerMoneyBetDrawed.Clear();
        clearChipBank();
    }

    GameObject createChip(string name, long money, Vector3 pos)
    {
        GameObject chip = new GameObject(name);
        chip.transform.position = pos;
        Text txMoney = chip.AddComponent<Text>();
        txMoney.text = ShanUtils.getStringViewMoneyShort(money);
        return chip;
    }

    IEnumerator moveChip(GameObject chip, Vector3 to, bool isDestroyAtEnd)
    {
        Vector3 from = chip.transform.position;
        float time = 0f;
        while (time < timeMoveChip)
        {
            time += Time.deltaTime;
            chip.transform.position = Vector3.Lerp(from, to, time / timeMoveChip);
            yield return null;
        }
        chip.transform.position = to;
        if (isDestroyAtEnd)
        {
            Destroy(chip);
        }
    }
}
