/*
 * Table row holding its id and the Text fields for player count and join money.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableItemScript : MonoBehaviour
{
    public int tableId;
    [SerializeField]
    public Text numOfPlayers;
    [SerializeField]
    public Text tableMoneyJoin;
}
