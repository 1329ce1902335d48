using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Create-table panel: the player steps through the suggested bets, may pick a table size and
/// the fast mode, and Create hands them to the callback.
/// </summary>
public class CreateTableController : MonoBehaviour
{
    public Text textChipValue;
    public Toggle toggleFast;
    public Button buttonCreate;

    private List<int> pivots = new List<int>();
    private int pivotIndex;
    private int maxUsers;
    private Action<int, int, bool> createTableCallback;

    void Start()
    {
        buttonCreate.onClick.AddListener(OnButtonCreateClicked);
    }

    public void SetCreateTableCallback(Action<int, int, bool> callback)
    {
        createTableCallback = callback;
    }

    /// <summary>
    /// The suggested bets, in server order; the first is selected.
    /// </summary>
    public void OnCreateData(List<int> pivots)
    {
        this.pivots = pivots;
        pivotIndex = 0;
        ShowChipValue();
    }

    public void OnButtonNextClicked()
    {
        if (pivotIndex < pivots.Count - 1)
        {
            pivotIndex++;
            ShowChipValue();
        }
    }

    /// <summary>
    /// 0 or less leaves the size to the server.
    /// </summary>
    public void SetMaxUsers(int maxUsers)
    {
        this.maxUsers = maxUsers;
    }

    /// <summary>
    /// Does nothing until the suggested bets have arrived.
    /// </summary>
    public void OnButtonCreateClicked()
    {
        if (pivots.Count > 0 && createTableCallback != null)
        {
            createTableCallback(pivots[pivotIndex], maxUsers, toggleFast.isOn);
            gameObject.SetActive(false);
        }
    }

    private void ShowChipValue()
    {
        if (pivots.Count > 0)
        {
            textChipValue.text = TextUtils.FormatMoney(pivots[pivotIndex]);
        }
    }
}
