/*
 * Holds per-round betting counters and a list of BettingInfoEntity records, which other components
 * read and write through plain properties. Start creates the empty list and zeroes the max-double
 * counter. Reset zeroes all four counters but leaves the list as it is.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UnityEngine;

public class BetFastController:MonoBehaviour
{
    /// <summary>
    /// Null until Start runs, so reading ListBettingInfo earlier returns null.
    /// </summary>
    private List<BettingInfoEntity> listBettingInfo;
    private int countMaxDouble;
    private int countBet;
    private int countRebet;
    private int countAllIn;

    public List<BettingInfoEntity> ListBettingInfo
    {
        get
        {
            return listBettingInfo;
        }

        set
        {
            listBettingInfo = value;
        }
    }

    public int CountMaxDouble
    {
        get
        {
            return countMaxDouble;
        }

        set
        {
            countMaxDouble = value;
        }
    }

    public int CountBet
    {
        get
        {
            return countBet;
        }

        set
        {
            countBet = value;
        }
    }

    public int CountRebet
    {
        get
        {
            return countRebet;
        }

        set
        {
            countRebet = value;
        }
    }

    public int CountAllIn
    {
        get
        {
            return countAllIn;
        }

        set
        {
            countAllIn = value;
        }
    }

    // Use this for initialization
    void Start () {
        this.ListBettingInfo = new List<BettingInfoEntity>();
        this.CountMaxDouble = 0;
    }
	
	// Update is called once per frame
	void Update () {
        
    }

    /// <summary>
    /// Does not clear ListBettingInfo, so its entries outlive a Reset.
    /// </summary>
    public void Reset()
    {
        this.CountAllIn = 0;
        this.CountRebet = 0;
        this.CountMaxDouble = 0;
        this.CountBet = 0;
    }
}
