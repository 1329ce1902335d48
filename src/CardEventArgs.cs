/*
 * Carries a card index with an event; without an argument the index is 0.
 */
using System;

public class CardEventArgs : EventArgs
{
    public CardEventArgs()
    {
        CardIndex = 0;
    }

    public CardEventArgs(int cardIndex)
    {
        CardIndex = cardIndex;
    }

    public int CardIndex { get; private set; }
}
