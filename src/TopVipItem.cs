/*
 * Serializable row with the fields top, playerName, chip and avatar.
 */
using System;

[Serializable]
public class TopVipItem
{
    public int top;
    public string playerName;
    public int chip;
    public string avatar;
}
