/*
 * Checks the card rules the table relies on: which groups count as pure sequences, impure
 * sequences or sets, how a grouped hand is scored, sorting, the drop search, rank distance,
 * splitting a hand into groups, sprite indexes and joker rules. Each test opens a table and fixes
 * the wild joker first, because most expected results depend on that rank.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The rules the table rests on, one test per group of rules.
public class TableRulesTests
{
    /// <summary>
    /// Only the wild card's rank matters to these checks: with the seven of clubs wild, sevens of
    /// other suits count as jokers too.
    /// </summary>
    static TestGame Open(CardNumber wildJoker)
    {
        TestGame game = Table.Open(10);
        CardsManager.SetWildJokerCard(new CardData { cardNumber = wildJoker, cardIcon = CardIcon.CLUB });
        return game;
    }

    /// <summary>
    /// Joins the rank and suit enum names with no space, so 2S reads TWOSPADES, the form the sort
    /// assertions compare against.
    /// </summary>
    static string Names(List<Card> cards) => string.Join(" ", cards.Select(card => card.GetCardData().cardNumber + "" + card.GetCardData().cardIcon));

    [Fact]
    public void GroupsAndPoints()
    {
        using TestGame game = Open(CardNumber.FIVE);
        // A queen, king and ace run is pure in any input order, while a gap, a second suit or a
        // joker makes the check fail.
        Assert.True(AIBrainScript.IsPureSequence(Table.Cards("3H 4H 2H")));
        Assert.True(AIBrainScript.IsPureSequence(Table.Cards("QS AS KS")));
        Assert.False(AIBrainScript.IsPureSequence(Table.Cards("3H 4H 6H")));
        Assert.False(AIBrainScript.IsPureSequence(Table.Cards("3H 4S 2H")));
        Assert.False(AIBrainScript.IsPureSequence(Table.Cards("3H 4H JK")));
        // With five wild, 5D fills the missing four, but 3H 5D 6H lacks both four and five, and
        // one wild card fills only one gap.
        Assert.True(AIBrainScript.IsImPureSequence(Table.Cards("3H 4H JK")));
        Assert.True(AIBrainScript.IsImPureSequence(Table.Cards("3H 5D 4H")));
        Assert.False(AIBrainScript.IsImPureSequence(Table.Cards("3H 5D 6H")));
        Assert.False(AIBrainScript.IsImPureSequence(Table.Cards("3H 4H 6H")));
        // A set needs one rank in distinct suits, and a wild card may stand in; three jokers pass
        // as both a set and an impure sequence.
        Assert.True(AIBrainScript.IsSet(Table.Cards("7H 7S 7D")));
        Assert.True(AIBrainScript.IsSet(Table.Cards("7H 7S 5C")));
        Assert.False(AIBrainScript.IsSet(Table.Cards("7H 7H 7D")));
        Assert.True(AIBrainScript.IsSet(Table.Cards("JK 5S 5H")));
        Assert.True(AIBrainScript.IsImPureSequence(Table.Cards("JK 5S 5H")));

        // The first two hands score above zero. The four valid groups score 0 and report their
        // types in group order, and adding the loose AH 9D raises the total to 19.
        List<List<Card>> noPure = new List<List<Card>> { Table.Cards("7H 7S 7D"), Table.Cards("KH 2C") };
        Assert.Equal(33, AIBrainScript.CalculateCardPoints(noPure).totalCardGroupPoint);
        List<List<Card>> onePure = new List<List<Card>> { Table.Cards("2S 3S 4S"), Table.Cards("7H 7S 7D"), Table.Cards("KH 5C") };
        Assert.Equal(31, AIBrainScript.CalculateCardPoints(onePure).totalCardGroupPoint);
        List<List<Card>> valid = new List<List<Card>> { Table.Cards("2S 3S 4S"), Table.Cards("9H JK JH"), Table.Cards("7H 7S 7D"), Table.Cards("KH KS 5C") };
        CardGroupData data = AIBrainScript.CalculateCardPoints(valid);
        Assert.Equal(0, data.totalCardGroupPoint);
        Assert.Equal(new[] { CardsGroupType.PURE_SEQUENCE, CardsGroupType.IMPURE_SEQUENCE, CardsGroupType.SET, CardsGroupType.SET }, data.cardGroupType);
        valid.Add(Table.Cards("AH 9D"));
        Assert.Equal(19, AIBrainScript.CalculateCardPoints(valid).totalCardGroupPoint);
    }

    [Fact]
    public void SortCardAcesLowAndHigh()
    {
        using TestGame game = Open(CardNumber.KING);
        // True sorts ascending, with the ace low beside a two or high beside a king; false sorts
        // descending with the ace first. Mixed suits are ordered by rank alone.
        Assert.Equal("TWOSPADES THREESPADES FOURSPADES", Names(CardsManager.SortCard(Table.Cards("4S 2S 3S"), true)));
        Assert.Equal("ACESPADES TWOSPADES THREESPADES", Names(CardsManager.SortCard(Table.Cards("3S AS 2S"), true)));
        Assert.Equal("QUEENSPADES KINGSPADES ACESPADES", Names(CardsManager.SortCard(Table.Cards("AS QS KS"), true)));
        Assert.Equal("ACEHEART KINGHEART QUEENHEART", Names(CardsManager.SortCard(Table.Cards("KH AH QH"), false)));
        Assert.Equal("ACECLUB ACESPADES TWOHEART THREEHEART", Names(CardsManager.SortCard(Table.Cards("3H AS 2H AC"), true)));
    }

    /// <summary>
    /// The search reports through a callback, so the clock is pumped until the callback fires; the
    /// assert fails if it never does.
    /// </summary>
    static (int points, Card card) DropSearch(List<Card> hand)
    {
        (int, Card)? found = null;
        AIBrainScript.instance.FindBestCardSequence(hand, (groups, points, card) => found = (points, card), true);
        Assert.True(TestGame.Until(() => found != null));
        return found.Value;
    }

    [Fact]
    public void DropSearchTriesEveryCardAndAlignSortsEachGroupOnce()
    {
        using TestGame game = Table.Deal(10);
        CardsManager.SetWildJokerCard(new CardData { cardNumber = CardNumber.QUEEN, cardIcon = CardIcon.CLUB });
        // the drawn card last: dropping it leaves a valid hand
        List<Card> hand = Table.Cards("2S 3S 4S 5S 6H 7H 8H 9C 10C JC 2D 2H 2C KD");
        // Four spades, three hearts, three clubs and the set of twos leave only KD unplaced.
        Assert.Equal((0, hand[13]), DropSearch(hand));
        // no grouping below the cap: the drop is still a card of the hand
        List<Card> loose = Table.Cards("10S JS KS AS 10H JH KH AH 10C JC KC 10D JD KD");
        Assert.Contains(DropSearch(loose).card, loose);

        // Each group is sorted in place and the groups are laid out in order, giving 2S 3S 4S then
        // 7H 9H.
        CardsManager.AlignCard(new List<List<Card>> { Table.Cards("4S 2S 3S"), Table.Cards("9H 7H") });
        Assert.Equal("TWOSPADES THREESPADES FOURSPADES SEVENHEART NINEHEART", Names(Table.Hand));
    }

    [Fact]
    public void CountCardsDistance()
    {
        using TestGame game = Open(CardNumber.KING);
        // Counts the ranks strictly between the two: two from three to six, four from eight to
        // king. The same rank gives 13, and the ace neighbours both the two and the king.
        Assert.Equal(0, CardsManager.CountCardsDistance(CardNumber.THREE, CardNumber.FOUR));
        Assert.Equal(2, CardsManager.CountCardsDistance(CardNumber.THREE, CardNumber.SIX));
        Assert.Equal(13, CardsManager.CountCardsDistance(CardNumber.NINE, CardNumber.NINE));
        Assert.Equal(0, CardsManager.CountCardsDistance(CardNumber.ACE, CardNumber.TWO));
        Assert.Equal(11, CardsManager.CountCardsDistance(CardNumber.TWO, CardNumber.ACE));
        Assert.Equal(0, CardsManager.CountCardsDistance(CardNumber.KING, CardNumber.ACE));
        Assert.Equal(4, CardsManager.CountCardsDistance(CardNumber.EIGHT, CardNumber.KING));
    }

    [Fact]
    public void CreateCardGroup()
    {
        using TestGame game = Open(CardNumber.KING);
        List<Card> cards = Table.Cards(Table.VALID_HAND);
        // Leftover cards go to the first groups, so thirteen cards into three groups gives 5, 4,
        // 4, while twelve into four split evenly.
        Assert.Equal(new[] { 4, 3, 3, 3 }, CardsManager.CreateCardGroup(cards, 4).Select(group => group.Count));
        Assert.Equal(new[] { 5, 4, 4 }, CardsManager.CreateCardGroup(cards, 3).Select(group => group.Count));
        Assert.Equal(cards, CardsManager.ConvertInToSingleList(CardsManager.CreateCardGroup(cards, 3)));
        Assert.Equal(new[] { 3, 3, 3, 3 }, CardsManager.CreateCardGroup(cards.Take(12).ToList(), 4).Select(group => group.Count));
    }

    [Fact]
    public void SpriteIndexRoundTrip()
    {
        using TestGame game = Open(CardNumber.KING);
        string[] suits = { "club", "diamond", "heart", "spade" };
        // Each index names its sprite by the two-digit index, the suit by CardIcon value and the
        // lower-case rank; index 52 is the joker.
        for (int i = 0; i < 52; i++)
        {
            CardData data = CardsManager.getCardDataBySpriteIndex(i);
            Assert.Same(data.cardsSprite, CardsManager.GetCardSprite(data));
            Assert.StartsWith(i.ToString("00") + "_" + suits[(int)data.cardIcon] + "_" + data.cardNumber.ToString().ToLower(), data.cardsSprite.name);
        }
        CardData joker = CardsManager.getCardDataBySpriteIndex(52);
        Assert.Equal(CardNumber.JOKER, joker.cardNumber);
        Assert.Same(CardsManager.instance.jokerCardSprite, CardsManager.GetCardSprite(joker));
    }

    [Fact]
    public void JokerCards()
    {
        using TestGame game = Open(CardNumber.SEVEN);
        Assert.True(CardsManager.IsJokerCard(Table.Data("7S")));
        Assert.True(CardsManager.IsJokerCard(Table.Data("7H")));
        Assert.True(CardsManager.IsJokerCard(Table.Data("JK")));
        Assert.False(CardsManager.IsJokerCard(Table.Data("8S")));
        Assert.False(CardsManager.IsJokerCard(Table.Data("AS")));
        // With the printed joker as the wild card, aces become jokers and sevens stop counting.
        CardsManager.SetWildJokerCard(Table.Data("JK"));
        Assert.True(CardsManager.IsJokerCard(Table.Data("AS")));
        Assert.False(CardsManager.IsJokerCard(Table.Data("7S")));
    }
}
