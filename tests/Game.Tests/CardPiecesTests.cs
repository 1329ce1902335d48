using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

public class CardPiecesTests : GameTest
{
    [Fact]
    public void PointLabel_ShowsThePointAndTheHandType()
    {
        PokdengPointCardController point = GameObject.Find("PointCard").GetComponent<PokdengPointCardController>();
        point.viewPointCard(7);
        Assert.Equal("7 Point", point.txViewPoint.text);
        point.viewCardsType("Pok");
        Assert.Equal("Pok", point.txViewPoint.text);
    }

    [Theory]
    [InlineData("two", 1)]
    [InlineData("third", 3)]
    [InlineData("third show", 5)]
    [InlineData("two third show", 6)]
    [InlineData("open", 2)]
    [InlineData("open third show", 2)]
    public void CardStack_StepsThroughItsStates(string steps, int state)
    {
        PokdengStackCardNewController stack = GameObject.Find("StackCard").GetComponent<PokdengStackCardNewController>();
        foreach (string step in steps.Split(' '))
        {
            if (step == "two") stack.onShow2Card();
            else if (step == "third") stack.onXoeBai3OneMoreCard();
            else if (step == "show") stack.onShowCard();
            else stack.onXoeAndLatOneMoreCard();
        }
        Assert.Equal(state, stack.animator.GetInteger("state"));
    }

    [Fact]
    public void CardStack_RevealTurnsItsCardsFaceUp()
    {
        PokdengStackCardNewController stack = GameObject.Find("StackCard").GetComponent<PokdengStackCardNewController>();
        CardModel first = stack.transform.GetChild(0).GetComponent<CardModel>();
        CardModel second = stack.transform.GetChild(1).GetComponent<CardModel>();
        first.cardIndex = 12;
        first.isFaceUp = true;
        stack.eventOnShowCard();
        Assert.Equal(first.faces[12], first.getSpriteRenderer().sprite);
        Assert.Equal(second.cardBack, second.getSpriteRenderer().sprite);
    }

    private static SFSObject EndInfo()
    {
        SFSObject info = new SFSObject();
        info.PutInt("playerId", 3);
        info.PutInt("total", 8);
        SFSArray cards = new SFSArray();
        foreach (int value in new[] { 5, 16 })
        {
            SFSObject card = new SFSObject();
            card.PutInt("value", value);
            cards.AddSFSObject(card);
        }
        info.PutSFSArray("playerCards", cards);
        info.PutLong("money", 1200);
        info.PutLong("bankMoney", 9000);
        info.PutInt("isPlayerWin", 1);
        info.PutInt("multipleWinTimes", 2);
        info.PutBool("isDealer", false);
        info.PutUtfString("playerCardsRank", "Pok");
        return info;
    }


    [Theory]
    [InlineData("money")]
    public void EndInfo_MissingFieldIsAnError(string field)
    {
        SFSObject data = EndInfo();
        data.RemoveElement(field);
        Assert.True(new PokdengPlayerEndInfoEntity(data).isError);
    }

    [Fact]
    public void Card_ShowsFaceOrBackAndFlips()
    {
        CardFlipper flipper = GameObject.Find("Card").GetComponent<CardFlipper>();
        flipper.animationCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 0), new Keyframe(1, 1));
        CardModel card = flipper.GetComponent<CardModel>();
        SpriteRenderer renderer = card.getSpriteRenderer();
        card.cardIndex = 4;
        card.ToggleFace();
        Assert.Equal(card.cardBack, renderer.sprite);
        card.ToggleFace(true);
        Assert.Equal(card.faces[4], renderer.sprite);

        flipper.FlipCard(card.cardBack, card.faces[9], 9);
        Run(0.2f);
        Assert.Equal(card.cardBack, renderer.sprite);
        Assert.True(flipper.transform.localScale.x < 0.7f);
        Run(0.5f);
        Assert.Equal(9, card.cardIndex);
        Assert.Equal(card.faces[9], renderer.sprite);

        flipper.FlipCard(card.faces[9], card.cardBack, -1);
        Run(0.7f);
        Assert.Equal(card.cardBack, renderer.sprite);
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
