/*
 * Drives one client's side of a three-player match. It works out the left and right roles from its
 * own role, runs the timed startup, shows turn banners, keeps three clamped scores and places
 * chips on the shared board. Local actions go out through NetMng: StartTurn, AddScore, PutLRChip,
 * CallForClear and FinishGame. AddScore, PutLRChip, ClearLine and ForbidGenre apply changes to the
 * local display. SetNameRole must run before the turn, score and chip methods, because they index
 * playerNames and the decks by role.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SyriNor;
using UnityEngine.UI;

public class GameMng : MonoBehaviour
{
    [SerializeField] private CashIndicator cashIndicator;
    [SerializeField] private WarehouseMng warehouse;
    [SerializeField] private TurnMng turnMng;
    [SerializeField] private PanelsMng panMng;
    [SerializeField] private NetMng netMng;

    [SerializeField] private FadeUI overrideBlack;

    /// <summary>
    /// Roles run from 0 to 2. Left is the next role and right the one after, both modulo 3.
    /// </summary>
    [SerializeField] int selfRole, leftRole, rightRole;
    [SerializeField] private int selfScore;
    [SerializeField] private int leftScore;
    [SerializeField] private int rightScore;
    [SerializeField] string[] playerNames;

    [Header("Score Mng")]
    [SerializeField] ScoreText selfScoreText;
    [SerializeField] ScoreText leftScoreText;
    [SerializeField] ScoreText rightScoreText;

    [Header("Player Names")]
    [SerializeField] Text selfName;
    [SerializeField] Text leftName;
    [SerializeField] Text rightName;
    [SerializeField] ForbiddenGenre selfFbdnGenre;
    [SerializeField] ForbiddenGenre leftFbdnGenre;
    [SerializeField] ForbiddenGenre rightFbdnGenre;

    [Header("Colleague")]
    [SerializeField] ChipBoardMng chipBoardMng;
    [SerializeField] DeckHolder[] decks;

    [SerializeField] FadeUI turnIndicator;
    [SerializeField] Text turnHostText;

    [ContextMenu("Init")]
    public void FireInit()
    {
        StartCoroutine(Init());
    }

    /// <summary>
    /// A coroutine with three one-second waits. It fades to black, activates the game panels and
    /// the turn manager, hides the overlay, then sets the starting cash. Next the client with role
    /// 0 starts turn 0. The scores and forbidden-genre markers are reset last, about three seconds
    /// in.
    /// </summary>
    public IEnumerator Init()
    {
        Debug.Log("Called GameMng.Init 1!");

        overrideBlack.SetFadeTime(1f);
        overrideBlack.FadeIn();

        yield return new WaitForSeconds(1f);

        Debug.Log("Called GameMng.Init 2!");
        panMng.ActivateGame();
        turnMng.Init();
        overrideBlack.SetShowing(false);

        yield return new WaitForSeconds(1f);
        Debug.Log("Called GameMng.Init 3!");

        cashIndicator.Init(warehouse.firstCash);

        yield return new WaitForSeconds(1f);

        // DECLARED TURN STARTER
        if (selfRole == 0) netMng.StartTurn(0);

        // score init
        selfScore = 0;
        leftScore = 0;
        rightScore = 0;
        selfFbdnGenre.Deinit();
        leftFbdnGenre.Deinit();
        rightFbdnGenre.Deinit();
    }

    public void Deinit()
    {
        selfFbdnGenre.Deinit();
        leftFbdnGenre.Deinit();
        rightFbdnGenre.Deinit();
    }

    public void StartSelfTurn()
    {
        // The banner text is set before the fade. turnMng.StartTurn is passed to FadeInOut as its
        // callback.
        turnHostText.text = "貴方のターンです。";

        // TurnFadeAnimation
        turnIndicator.FadeInOut(turnMng.StartTurn);
    }

    public void StartOtherTurn(int r)
    {
        // r indexes playerNames by role. Newlines are stripped so the name fits on the banner's
        // single line.
        turnHostText.text = playerNames[r].Replace("\n", "") + " のターンです。";
        // TurnFadeAnimation
        turnIndicator.FadeInOut();
    }

    /// <summary>
    /// With cash left, the turn passes to this client's left role, so role r hands over to (r + 1)
    /// % 3. With zero cash, the game is finished instead.
    /// </summary>
    public void EndTurn()
    {
        if (GetCash() != 0)
        {
            netMng.StartTurn(leftRole);
        }
        else
        {
            netMng.FinishGame();
        }
    }

    /// <summary>
    /// With r = 2, left is (2 + 1) % 3 = 0 and right is (2 + 2) % 3 = 1. Deck slots 0, 1 and 2 are
    /// tagged with the self, left and right names, which chip owners are matched against.
    /// </summary>
    public void SetNameRole(string[] playerName, int r)
    {
        selfRole = r;
        leftRole = r + 1;
        leftRole %= 3;
        rightRole = r + 2;
        rightRole %= 3;
        this.playerNames = playerName;
        selfName.text = playerName[selfRole];
        leftName.text = playerName[leftRole];
        rightName.text = playerName[rightRole];
        decks[0].owner = playerName[selfRole];
        decks[1].owner = playerName[leftRole];
        decks[2].owner = playerName[rightRole];
    }

    public void AddSelfScore(int value)
    {
        netMng.AddScore(selfRole, value);
    }

    /// <summary>
    /// Both opponents receive the same value.
    /// </summary>
    public void AddOtherScore(int value)
    {
        netMng.AddScore(leftRole, value);
        netMng.AddScore(rightRole, value);
    }

    /// <summary>
    /// Sums chipScore per player over row 1 of the board, scanning columns 0 to 6 and stopping at
    /// the first empty one. Owners are matched by name to a playerNames index, which is a role;
    /// unmatched owners add nothing. If left's total is strictly higher, right loses value;
    /// otherwise, ties included, left loses it. For example, left 5 and right 3 cost right; 4 and 4
    /// cost left.
    /// </summary>
    public void DamagePlayer(int value)
    {
        Chip[,] chips = chipBoardMng.chips;
        int[] scores = { 0, 0, 0 };
        for (int i = 0; i < 7; i++)
        {
            if (chips[1, i] == null)
            {
                break;
            }

            for (int j = 0; j < 3; j++)
                if (chips[1, i].owner == playerNames[j])
                {
                    scores[j]+=chips[1, i].chipData.chipScore;
                    break;
                }
        }
        if(scores[leftRole] > scores[rightRole])
        {
            netMng.AddScore(rightRole, -value);
        }
        else
        {
            netMng.AddScore(leftRole, -value);
        }
    }

    public void OnHit()
    {
        StartCoroutine(HitRoutine());
    }

    private IEnumerator HitRoutine()
    {
        Debug.Log("Hit Routine Called!");
        // The turn passes three seconds after a hit.
        yield return new WaitForSeconds(3f);
        EndTurn();
    }

    /// <summary>
    /// A role matching neither self nor left is treated as right. Scores never drop below 0: a
    /// score of 2 plus -5 becomes 0.
    /// </summary>
    public void AddScore(int role, int value)
    {
        Debug.Log("AddScore Called at GameMng with role: " + role + ", value: " + value);
        
        if (role.Equals(selfRole))
        {
            selfScore += value;
            if (selfScore < 0) selfScore = 0;
            selfScoreText.SetValue(selfScore);
        }
        else
        if (role.Equals(leftRole))
        {
            leftScore += value;
            if (leftScore < 0) leftScore = 0;
            leftScoreText.SetValue(leftScore);
        }
        else
        {
            rightScore += value;
            if (rightScore < 0) rightScore = 0;
            rightScoreText.SetValue(rightScore);
        }
    }

    public int GetCash() { return cashIndicator.GetCash(); }

    public void TakeCash(int value) { cashIndicator.TakeCash(value); }

    public void ClearLine(int genre)
    {
        chipBoardMng.ClearLine(genre, decks);
    }

    public void ClearLineNet(int genre)
    {
        // 自分が行ったclearLineの通知をOtherPlayersに送る。
        netMng.CallForClear(genre);
    }

    /// <summary>
    /// The call for this client's own role is ignored. Other roles map to a deck by their offset
    /// from selfRole: with self 1, role 2 gives (2 - 1 + 3) % 3 = 1, the left deck.
    /// </summary>
    public void PutLRChip(int role, ChipData cd)
    {
        if (role.Equals(selfRole)) return;
        chipBoardMng.PutChip(cd, decks[(role - selfRole + 3) % 3].transform.position, playerNames[role]);
    }

    public void SendPutChip(ChipData cd)
    {
        netMng.PutLRChip(selfRole, cd);
    }

    /// <summary>
    /// All three name checks run independently, so a name shared by several players marks each of
    /// them.
    /// </summary>
    public void ForbidGenre(string name, int genre)
    {
        if (name == playerNames[selfRole]) selfFbdnGenre.ForbidGenre(genre);
        if (name == playerNames[leftRole]) leftFbdnGenre.ForbidGenre(genre);
        if (name == playerNames[rightRole]) rightFbdnGenre?.ForbidGenre(genre);
    }
}
