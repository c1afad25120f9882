using UnityEngine;
using Xunit;

// Jobs of one player, in this process: name, hosting, refresh, the deck editor, home tabs.
public class HomeTests
{
    [Fact]
    public void NameJoinsTheRoomAndFillsTheDeckEditor()
    {
        Scene.Start();
        Scene.Name("   ");
        Assert.NotNull(Screen.Line(Scene.Show(), "NameInput"));
        Assert.Null(Screen.Line(Scene.Show(), "HostButton"));

        Scene.Name("A");
        string[] screen = Scene.Show();
        Assert.Null(Screen.Line(screen, "NameInput"));
        Assert.Equal("Host Server", Screen.Text(screen, "HostButton"));
        Engine.Click("DeckTab");
        Scene.Frames(0.1f);
        Assert.Equal(8, Screen.Lines(Scene.Show(), "CardButton(Clone)").Length); // five food cards to choose, three staged
    }

    [Fact]
    public void HostingShowsTheServerAndClosingTakesItBack()
    {
        Scene.Start();
        Scene.Name("A");
        Engine.Click("HostButton");
        Scene.Frames(0.1f);
        string[] screen = Scene.Show();
        Assert.Equal("Close Server", Screen.Text(screen, "HostButton"));
        Assert.Contains("RGBA(0.9, 0.3, 0.3, 1)", Screen.Line(screen, "HostButton"));
        Assert.NotNull(Screen.Line(screen, "CashInput"));
        Assert.Equal("A(host)", Screen.Text(screen, "ServerStats"));
        Assert.Equal("A", Screen.Text(screen, "PlayerButton(Clone)"));
        Assert.True(Scene.Field<GameObject>(NetMng.singleton, "hostRestartButton").activeSelf);

        Engine.Click("HostButton");
        Scene.Frames(0.1f);
        screen = Scene.Show();
        Assert.Equal("Host Server", Screen.Text(screen, "HostButton"));
        Assert.Null(Screen.Line(screen, "CashInput"));
        Assert.Equal("Not Joined to Any Server.", Screen.Text(screen, "ServerStats"));
        Assert.Null(Screen.Line(screen, "PlayerButton(Clone)"));
    }

    [Fact]
    public void RefreshListsEachHostOnce()
    {
        Scene.Start();
        Scene.Name("A");
        Engine.Click("HostButton");
        Engine.Click("RefreshButton");
        Engine.Click("RefreshButton");
        Scene.Frames(0.1f);
        Assert.Single(Screen.Lines(Scene.Show(), "PlayerButton(Clone)"));
    }

    [Fact]
    public void DeckEditorSavesTheNextGamesCards()
    {
        Scene.Start();
        Scene.Name("A");
        Engine.Click("DeckTab");
        Scene.Frames(0.1f);
        string[] buttons = Screen.Lines(Scene.Show(), "CardButton(Clone)");
        Engine.Click(Screen.Id(System.Array.FindLast(buttons, l => l.Contains(" Savings "))));
        Scene.Frames(0.1f);
        Assert.Equal(7, Screen.Lines(Scene.Show(), "CardButton(Clone)").Length);
        Assert.Null(Screen.Line(Scene.Show(), "SaveButton"));

        Engine.Click(Screen.Id(System.Array.Find(buttons, l => l.Contains(" Buffet "))));
        Scene.Frames(0.1f);
        Assert.NotNull(Screen.Line(Scene.Show(), "SaveButton"));
        Engine.Click("SaveButton");
        Scene.Frames(0.1f);
        Assert.Null(Screen.Line(Scene.Show(), "SaveButton"));

        Engine.Click("ConnectTab");
        Engine.Click("HostButton");
        NetMng.singleton.AcceptMember("A", "B");
        NetMng.singleton.AcceptMember("A", "C");
        Engine.Click("StartButton");
        Scene.Frames(2.5f);
        string[] screen = Scene.Show();
        Assert.NotNull(Screen.Line(screen, "Buffet(Clone)"));
        Assert.Null(Screen.Line(screen, "Savings(Clone)"));
    }

    [Fact]
    public void HomeTabsShowTheirPanel()
    {
        Scene.Start();
        Scene.Name("A");
        Engine.Click("DeckTab");
        Scene.Frames(0.1f);
        string[] screen = Scene.Show();
        Assert.Null(Screen.Line(screen, "HostButton"));
        Assert.NotNull(Screen.Line(screen, "FoodTab"));
        Assert.Contains("RGBA(0.5, 0.8, 1, 1)", Screen.Line(screen, "DeckTab"));
        Assert.Contains("RGBA(1, 1, 1, 1)", Screen.Line(screen, "ConnectTab"));

        Engine.Click("ConnectTab");
        Scene.Frames(0.1f);
        screen = Scene.Show();
        Assert.NotNull(Screen.Line(screen, "HostButton"));
        Assert.Null(Screen.Line(screen, "FoodTab"));
        Assert.Contains("RGBA(0.5, 0.8, 1, 1)", Screen.Line(screen, "ConnectTab"));
    }
}
