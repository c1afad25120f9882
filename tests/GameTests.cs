using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// Jobs of two to four players, each an example process sharing a server stand-in.
public class GameTests
{
    static readonly string[] genres = { "Food", "Weapon", "Info" };

    static int GenreOfChip(string line)
    {
        return Array.IndexOf(genres, line.Split(' ')[2].TrimEnd('0', '1', '2', '3'));
    }

    static int GenreOfCard(string line)
    {
        Type type = typeof(Card).Assembly.GetType(line.Split(' ')[2]);
        return type.IsSubclassOf(typeof(FoodCard)) ? 0 : type.IsSubclassOf(typeof(WeaponCard)) ? 1 : 2;
    }

    // Where the viewer's screen shows the target player: Self, Left or Right.
    static string Side(string[] screen, Player viewer, Player target)
    {
        return viewer == target ? "Self" : Screen.Text(screen, "LeftName") == target.name ? "Left" : "Right";
    }

    static Player LeftOf(Table table, Player p)
    {
        return table.players.First(q => q.name == Screen.Text(p.Show(), "LeftName"));
    }

    [Fact]
    public void JoiningShowsTheMembersAndAFourthFindsTheServerFull()
    {
        using var table = new Table(4);
        Player a = table.players[0], b = table.players[1], d = table.players[3];
        table.Join(b);
        Assert.Equal("A(host)\\nB", Screen.Text(a.Show(), "ServerStats"));
        b.Click(Screen.Line(b.Show(), "PlayerButton(Clone)"));
        a.Click(Screen.Line(a.Show(), "PlayerButton(Clone)"));
        Thread.Sleep(500);
        table.Join(table.players[2]);
        string[] screen = a.Wait(s => Screen.Line(s, "StartButton") != null);
        Assert.Equal("A(host)\\nB\\nC", Screen.Text(screen, "ServerStats"));
        Assert.Equal("A(host)\\nB\\nC", Screen.Text(b.Show(), "ServerStats"));

        d.Click(Screen.Line(d.Show(), "PlayerButton(Clone)"));
        for (int i = 0; i < 50 && !d.Errors.Contains("Full"); i++) Thread.Sleep(100);
        Assert.Contains("Error: The Server You're Trying to Join is Full!", d.Errors);
        Assert.Equal("Not Joined to Any Server.", Screen.Text(d.Show(), "ServerStats"));
        Assert.Equal("A(host)\\nB\\nC", Screen.Text(a.Show(), "ServerStats"));
    }

    [Fact]
    public void StartingDealsRolesCashChipsAndCards()
    {
        using var table = new Table();
        // The server's messages as one more client hears them: one player, not each, starts the first turn.
        int turnStarts = 0;
        using var watcher = new TcpClient("localhost", table.port);
        var messages = new StreamReader(watcher.GetStream());
        _ = Task.Run(() => { for (string m; (m = messages.ReadLine()) != null;) if (m.StartsWith("[\"RpcStartTurn\"")) Interlocked.Increment(ref turnStarts); });
        table.Start(300);
        (Player turn, _) = table.OnTurn();
        foreach (Player p in table.players)
        {
            string[] screen = p.Wait(s => Screen.Text(s, "Cash") == "CASH : 00300");
            Assert.Equal(p.name, Screen.Text(screen, "SelfName"));
            Assert.Equal(p.name, Screen.Text(LeftOf(table, p).Show(), "RightName"));
            Assert.Equal(3, Screen.Hand(screen).Length);
            Assert.NotNull(Screen.Line(screen, "Savings(Clone)"));
            Assert.Equal(p == turn ? Table.OwnTurn : turn.name + " のターンです。", Screen.Text(screen, "TurnText"));
        }
        Assert.Equal(1, turnStarts);

        Player other = table.players.First(p => p != turn);
        string chip = Screen.Hand(other.Show())[0];
        other.Click(chip);
        other.Click(chip);
        Thread.Sleep(1500);
        Assert.Contains(chip, Screen.Hand(other.Show()));
    }

    [Fact]
    public void PuttingAChipReachesEveryBoard()
    {
        using var table = new Table();
        table.Start(300);
        (Player p, string[] screen) = table.OnTurn();
        string chip = Screen.Hand(screen)[0];
        int genre = GenreOfChip(chip);
        p.Click(chip);
        p.Click(chip);
        foreach (Player q in table.players) q.Wait(s => Screen.Board(s, genre).Length == 1);
        screen = p.Wait(s => Screen.Hand(s).Length == 3);
        string[] lit = Table.Lit(screen);
        if (Screen.Line(screen, "NoHitButton") != null)
        {
            Assert.NotEmpty(lit);
            Assert.All(lit, card => Assert.Equal(genre, GenreOfCard(card)));
        }
        else
        {
            Assert.Empty(lit);
            LeftOf(table, p).Wait(s => Screen.Text(s, "TurnText") == Table.OwnTurn);
        }
    }

    [Fact]
    public void HittingScoresOnEveryScreenAndPassesTheTurn()
    {
        using var table = new Table();
        table.Start(5000);
        (Player p, string[] screen) = table.PlayUntilLit("");
        string card = Table.Lit(screen)[0];
        int genre = GenreOfCard(card);
        string colour = new[] { "RGBA(1, 0.6, 0.2, 1)", "RGBA(0.9, 0.2, 0.2, 1)", "RGBA(0.2, 0.5, 1, 1)" }[genre];
        p.Click(card);
        foreach (Player q in table.players)
        {
            q.Wait(s => Screen.Board(s, genre).Length == 0 && Screen.Line(s, Side(s, q, p) + "Forbidden").Contains(colour));
        }
        Thread.Sleep(1500);
        string[] own = p.Show();
        Assert.NotEqual("0", Screen.Text(own, "SelfScore"));
        foreach (Player q in table.players)
        {
            screen = q.Show();
            Assert.Equal(Screen.Text(own, "SelfScore"), Screen.Text(screen, Side(screen, q, p) + "Score"));
            Assert.Equal(Screen.Text(own, "Cash"), Screen.Text(screen, "Cash"));
        }
        LeftOf(table, p).Wait(s => Screen.Text(s, "TurnText") == Table.OwnTurn);
    }

    [Fact]
    public void NoHitPassesTheTurn()
    {
        using var table = new Table();
        table.Start(5000);
        (Player p, _) = table.PlayUntilLit("");
        p.Send("click NoHitButton");
        string[] screen = p.Wait(s => Screen.Text(s, "TurnText") != Table.OwnTurn);
        Assert.Null(Screen.Line(screen, "NoHitButton"));
        LeftOf(table, p).Wait(s => Screen.Text(s, "TurnText") == Table.OwnTurn);
    }

    [Fact]
    public void CardTabsOpenCloseSwitchAndLockOnAHit()
    {
        using var table = new Table();
        table.Start(5000);
        Player a = table.players[0];
        const string closed = "at (0, -40)", open = "at (0, 80)";
        a.Wait(s => Screen.Line(s, "CardPanel")?.EndsWith(closed) == true);
        a.Send("click WeaponCardTab");
        string[] screen = a.Wait(s => Screen.Line(s, "CardPanel").EndsWith(open));
        Assert.NotNull(Screen.Line(screen, "Scout(Clone)"));
        Assert.Null(Screen.Line(screen, "Savings(Clone)"));
        a.Send("click WeaponCardTab");
        a.Wait(s => Screen.Line(s, "CardPanel").EndsWith(closed));
        a.Send("click InfoCardTab");
        a.Wait(s => Screen.Line(s, "CardPanel").EndsWith(open) && Screen.Line(s, "Analog(Clone)") != null);

        (Player p, screen) = table.PlayUntilLit("");
        p.Send("click " + genres[GenreOfCard(Table.Lit(screen)[0])] + "CardTab");
        Thread.Sleep(1000);
        Assert.EndsWith(open, Screen.Line(p.Show(), "CardPanel"));
    }

    [Fact]
    public void CashAtZeroEndsTheGameAndTheHostRestartsIt()
    {
        using var table = new Table();
        table.Start(100);
        (Player p, string[] screen) = table.PlayUntilLit("Info");
        p.Click(Table.Lit(screen)[0]);
        foreach (Player q in table.players)
        {
            screen = q.Wait(s => Screen.Line(s, "RestartPanel") != null);
            Assert.Equal("CASH : 00000", Screen.Text(screen, "Cash"));
            Assert.Equal(q == table.players[0], Screen.Line(screen, "RestartButton") != null);
            Assert.Equal(q != table.players[0], Screen.Line(screen, "RestartText") != null);
        }
        Assert.Equal("100", Screen.Text(p.Show(), "SelfScore"));

        table.players[0].Send("click RestartButton");
        foreach (Player q in table.players)
        {
            screen = q.Wait(s => Screen.Line(s, "ConnectTab") != null);
            Assert.Null(Screen.Line(screen, "RestartPanel"));
            Assert.Empty(Screen.Lines(screen, "Chip(Clone)"));
            Assert.Null(Screen.Line(screen, "CardPanel"));
        }
        table.players[0].Send("type CashInput 300");
        table.players[0].Send("click StartButton");
        table.OnTurn();
        foreach (Player q in table.players)
        {
            screen = q.Wait(s => Screen.Text(s, "Cash") == "CASH : 00300" && Screen.Hand(s).Length == 3);
            Assert.Equal(3, Screen.Lines(screen, "Chip(Clone)").Length);
            Assert.Single(Screen.Lines(screen, "Savings(Clone)"));
        }
    }
}
