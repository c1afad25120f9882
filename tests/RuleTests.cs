/*
 * Checks card, board and cash rules through the game's singletons: each test starts a scene,
 * builds chips by id from WarehouseMng's chip data, and reads results from return values or from
 * texts on the shown screen. Board lays chip ids out on a 3 by 7 grid, one row per genre, as
 * Card.Accept and GetRawScore take them. Private manager fields are reached through Scene.Field,
 * so the tests rest on those field names.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on: card conditions and scores, hits by genre, the board, the cash.
public class RuleTests
{
    // A board of the example's chips, each id put on its genre's line in turn.
    static ChipData[,] Board(params int[] ids)
    {
        var board = new ChipData[3, 7];
        var counts = new int[3];
        // The row is the id's tens digit and counts holds each row's next free column, so ids 0,
        // 1, 23 land at [0,0], [0,1] and [2,0]; an eighth chip of one genre, or an id of 30 or
        // more, runs past the array and throws.
        foreach (int id in ids) board[id / 10, counts[id / 10]++] = Chip(id);
        return board;
    }

    static ChipData Chip(int id)
    {
        // First throws if no chip data has the id, so a mistyped id fails the test instead of
        // giving null.
        return WarehouseMng.singleton.chipData.First(c => c.chipID == id);
    }

    static Card Card(string name)
    {
        return WarehouseMng.singleton.allCards.First(c => c.name == name).GetComponent<Card>();
    }

    [Fact]
    public void CardsLightOnTheirConditions()
    {
        Scene.Start();
        // Each case is a card name, the ids for Board and the expected Accept result; a passing
        // and a failing layout often differ by one chip or by order alone, as CQB's 11,10 against
        // 10,11.
        var cases = new (string card, int[] board, bool lit)[]
        {
            ("Savings", new[] { 0, 1 }, true), ("Savings", new[] { 3, 3 }, false), ("Savings", new[] { 20 }, false),
            ("ThreeFoodsToGo", new[] { 0, 1, 1 }, true), ("ThreeFoodsToGo", new[] { 1, 1 }, false), ("ThreeFoodsToGo", new[] { 0, 1, 2 }, false),
            ("ProfessionalRecipe", new[] { 0, 23 }, true), ("ProfessionalRecipe", new[] { 0 }, false),
            ("Buffet", new[] { 3, 2, 1, 0 }, true), ("Buffet", new[] { 0, 1, 2 }, false),
            ("HighCalorie", new[] { 3, 3, 3 }, true), ("HighCalorie", new[] { 3, 3, 2 }, false),
            ("CQB", new[] { 11, 10 }, true), ("CQB", new[] { 10, 11 }, false),
            ("Scout", new[] { 11, 21 }, true), ("Scout", new[] { 10, 11, 21 }, false), ("Scout", new[] { 11 }, false),
            ("QuickShot", new[] { 11, 12, 11 }, true), ("QuickShot", new[] { 11 }, false),
            ("ThreeWeaponToGo", new[] { 10, 12, 12 }, true), ("ThreeWeaponToGo", new[] { 12, 12 }, false),
            ("Analog", new[] { 20 }, true), ("Analog", new[] { 20, 23 }, false),
            ("Digital", new[] { 23 }, true), ("Digital", new[] { 23, 20 }, false),
            ("WideCommunication", new[] { 22, 20, 22 }, true), ("WideCommunication", new[] { 22 }, false),
            ("Confidential", new[] { 23, 20 }, true), ("Confidential", new[] { 20 }, false),
            ("Monopoly", new[] { 20, 12 }, true), ("Monopoly", new[] { 20, 12, 13 }, false), ("Monopoly", new[] { 20 }, false),
            ("ThreeInfoToGo", new[] { 20, 21, 21 }, true), ("ThreeInfoToGo", new[] { 21, 21, 20 }, false),
        };
        foreach ((string card, int[] board, bool lit) in cases)
        {
            Assert.True(lit == Card(card).Accept(Board(board)), card + " on " + string.Join(",", board));
        }
    }

    [Fact]
    public void RawScoreCountsTheLastChipsOfTheLine()
    {
        Scene.Start();
        Assert.Equal(900, Card("Savings").GetRawScore(Board(0, 1, 2, 3, 10)));
        Assert.Equal(100, Card("Savings").GetRawScore(Board(0)));
    }

    [Fact]
    public void HitsScoreByGenre()
    {
        Scene.Game(300);
        NetMng net = NetMng.singleton;
        TurnMng turn = Scene.Field<TurnMng>(net, "turnMng");
        CardPanelMng panel = Scene.Field<CardPanelMng>(turn, "cardPanel");
        Card[,] cards = Scene.Field<Card[,]>(panel, "cards");
        ChipBoardMng board = ChipBoardMng.singleton;
        string left = Screen.Text(Scene.Show(), "LeftName"), right = Screen.Text(Scene.Show(), "RightName");
        // Scene.Show is called again on each read, so every score seen is the screen's current
        // text.
        Func<string, string> score = name => Screen.Text(Scene.Show(), name);

        // Food: own score, the others' share.
        board.PutChip(Chip(1), default(Vector3), "A");
        board.PutChip(Chip(2), default(Vector3), "A");
        turn.Hit(cards[0, 0]);
        Scene.Frames(2);
        Assert.Equal(new[] { "500", "250", "250" }, new[] { score("SelfScore"), score("LeftScore"), score("RightScore") });
        Assert.Equal(0, board.GetLineSize(0));

        // The genre just hit lights no card.
        Chip chip = Scene.Field<Chip[]>(Scene.Field<HandMng>(turn, "handMng"), "chips")[0];
        chip.chipData = Chip(0);
        // A food chip is put right after the food hit, so the hit button is expected to be absent.
        turn.Put(chip);
        Assert.Null(Screen.Line(Scene.Show(), "NoHitButton"));

        // Weapon: damage to the opponent with fewer points in the weapon line, own gain.
        board.PutChip(Chip(13), default(Vector3), left);
        board.PutChip(Chip(10), default(Vector3), right);
        turn.Hit(cards[1, 0]);
        Scene.Frames(2);
        // Self goes from 500 to 750, the right player from 250 to 0, and the left keeps 250.
        Assert.Equal(new[] { "750", "250", "0" }, new[] { score("SelfScore"), score("LeftScore"), score("RightScore") });

        // Info: the cash taken, no more than is left, is the score.
        board.PutChip(Chip(23), default(Vector3), "A");
        turn.Hit(cards[2, 1]);
        Scene.Frames(2);
        // Self rises by 300, from 750 to 1050, while the cash reads zero.
        Assert.Equal("1050", score("SelfScore"));
        Assert.Equal("CASH : 00000", score("Cash"));

        // No hit clears full lines.
        for (int i = 0; i < 7; i++) board.PutChip(Chip(20), default(Vector3), left);
        turn.Hit(null);
        Assert.Equal(0, board.GetLineSize(2));
    }

    [Fact]
    public void BoardRefusesAFullLineAndClearsChipsToTheirOwners()
    {
        Scene.Game(5000);
        ChipBoardMng board = ChipBoardMng.singleton;
        DeckHolder[] holders = Scene.Field<TurnMng>(NetMng.singleton, "turnMng").deckHolders;
        DeckMng deck = Scene.Field<DeckMng>(board, "selfDeck");
        int inDeck = deck.size();
        // Ids 0 to 3 twice are all food chips: the first four go to owner "A", the rest to
        // holders[1]'s owner, and the eighth finds the line full.
        for (int i = 0; i < 8; i++) board.PutChip(Chip(i % 4), default(Vector3), i < 4 ? "A" : holders[1].owner);
        Assert.Equal(7, board.GetLineSize(0));

        board.ClearLine(0, holders);
        // The four chips of owner "A" return to selfDeck, while the chip at [0,6], owned by
        // holders[1], is sent toward that holder's position.
        Assert.Equal(inDeck + 4, deck.size());
        Assert.Equal(0, board.GetLineSize(0));
        Assert.Equal(holders[1].transform.position, Scene.Field<Vector3>(board.chips[0, 6], "position"));
        // The array still holds cleared chips until 1.1 seconds of frames have run.
        Scene.Frames(1.1f);
        Assert.True(board.chips[0, 0] == null);
    }

    [Fact]
    public void CashIsTakenNoFurtherThanZero()
    {
        Scene.Start();
        var cash = new GameObject("Cash").AddComponent<CashIndicator>();
        cash.Init(300);
        Assert.Equal(100, cash.TakeCash(100));
        Assert.Equal(200, cash.TakeCash(200));
        Assert.Equal(0, cash.GetCash());
        cash.Init(300);
        // Asking for more than is left returns only the 300 there and leaves zero.
        Assert.Equal(300, cash.TakeCash(500));
        Assert.Equal(0, cash.GetCash());
    }
}
