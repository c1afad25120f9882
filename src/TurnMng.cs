/*
 * Runs the local player's turn. StartTurn lets the hand be played, Put places a chip and then
 * either offers card hits or ends the turn, and Hit applies the chosen card's effect, or none,
 * through GameMng and NetMng. Init and Deinit set up and tear down the hand, deck, card panel and
 * board between games.
 */
using UnityEngine;

public class TurnMng : MonoBehaviour
{
    [SerializeField] int myScore = 0;

    [Header("Colleague")]
    [SerializeField] HandMng handMng;
    [SerializeField] DeckMng deckMng;
    [SerializeField] ChipBoardMng chipBoard;
    [SerializeField] CardPanelMng cardPanel;
    [SerializeField] public DeckHolder[] deckHolders;

    [SerializeField] ScoreText scoreText;
    [SerializeField] GameMng gameMng;
    [SerializeField] NetMng netMng;

    [Header("Game Stats")]
    [SerializeField] int lastHitGenre;

    [ContextMenu("Init")]
    public void Init()
    {
        lastHitGenre = -1;

        deckMng.LoadFromWarehouse();
        handMng.Init(deckHolders[0].transform.position);
        cardPanel.Init();
        cardPanel.LoadFromWarehouse();
        scoreText.Init();
    }

    public void Deinit()
    {
        lastHitGenre = -1;
        deckMng.Deinit();
        handMng.Deinit();
        cardPanel.Deinit();
        chipBoard.Deinit();
    }

    [ContextMenu("Start Turn")]
    public void StartTurn()
    {
        handMng.SetInteractable(true);
    }

    public void Put(Chip c)
    {
        // Locks the hand at once, so only one chip is placed per turn.
        handMng.SetInteractable(false);

        c.Stage(false);
        c.owner = WarehouseMng.singleton.playerName;
        handMng.RemoveChip(c);
        handMng.DrawChip();
        chipBoard.PutChip(c, WarehouseMng.singleton.playerName);
        gameMng.SendPutChip(c.chipData);

        int g = c.chipData.genre();

        // Hits are offered only when a card of this genre can be hit and the genre differs from
        // the last one hit; otherwise a line of 7 chips is cleared and the turn ends. Example:
        // lastHitGenre 1 and chip genre 1 offers no hit.
        if(g != lastHitGenre && cardPanel.Hittable(chipBoard.chipData, g))
        {
            cardPanel.HighlightHittable(chipBoard.chipData, g);
        }
        else
        {
            if(chipBoard.GetLineSize(g) == 7)
            {
                gameMng.ClearLineNet(g);
            }
            TakeTurns();
        }
    }

    public void Hit(Card hitCard)
    {
        if (hitCard == null)
        {
            Debug.Log("Hit Called With Null!(No Hit)");
            // Passing clears each of the three genre lines that has reached 7 chips, then ends the
            // turn.
            for(int i = 0; i < 3; i++)
            {
                if(chipBoard.GetLineSize(i) == 7)
                {
                    gameMng.ClearLineNet(i);
                }
            }
            cardPanel.ResetHighlight();
            TakeTurns();
            return;
        }

        Debug.Log("Hit Called With " + hitCard.name + "\n and the Score was " + hitCard.GetRawScore(chipBoard.chipData).ToString());
        cardPanel.ResetHighlight();

        lastHitGenre = hitCard.genre;
        // Sent through NetMng so that every client of the host calls GameMng.ForbidGenre for this
        // player and genre.
        netMng.CallForbidGenre(lastHitGenre);

        ChipData[,] chipStatus = chipBoard.chipData;
        // These are separate ifs, not else-ifs, so a card that matched more than one type would
        // apply each effect.
        if(hitCard is FoodCard)
        {
            FoodCard fc = hitCard as FoodCard;

            int selfScore = fc.GetSelfScore(chipStatus);
            int otherScore = fc.GetOtherScore(chipStatus);
            gameMng.AddSelfScore(selfScore);
            gameMng.AddOtherScore(otherScore);
        }
        if(hitCard is WeaponCard)
        {
            WeaponCard wc = hitCard as WeaponCard;
            gameMng.DamagePlayer(wc.GetDamage(chipStatus));
            gameMng.AddSelfScore(wc.GetScore(chipStatus));
        }
        if(hitCard is InfoCard)
        {
            InfoCard ic = hitCard as InfoCard;
            int cash = ic.GetScore(chipStatus);
            // Example: a card worth 3000 with only 1200 cash left takes and scores 1200.
            if (gameMng.GetCash() < cash) cash = gameMng.GetCash();//if you don't have. you take the remaining amount of money.
            netMng.TakeCash(cash);
            gameMng.AddSelfScore(cash);
        }
        gameMng.OnHit();
        // A hit ends by clearing the hit genre's line; TakeTurns is not called on this path.
        gameMng.ClearLineNet(hitCard.genre);
    }

    private void TakeTurns()
    {
        gameMng.EndTurn();
    }
}
