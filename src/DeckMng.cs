/*
 * A player's chip pile: filled from the warehouse list, grown as cleared chips return, and drawn
 * from at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeckMng : MonoBehaviour
{
    public List<ChipData> deck;

    public void Deinit()
    {
        deck = new List<ChipData>();
    }

    [ContextMenu("Load Deck From Warehouse")]
    public void LoadFromWarehouse() //deck목록 집어 넣는 코드( WarehouseMng로 부터)
    {
        // Appends to the current list, so a fresh deck needs Deinit first.
        foreach (ChipData cd in WarehouseMng.singleton.chipDeck)
        {
            deck.Add(cd);
        }
    }

    public void AddChip(ChipData cd)
    {
        deck.Add(cd);
    }

    public ChipData PopRandomChip()
    {
        // The integer Random.Range excludes its upper bound, so idx is a valid index when the deck
        // is non-empty.
        int idx = Random.Range(0, deck.Count);
        ChipData tmp = deck[idx];
        deck.RemoveAt(idx);
        return tmp;
    }

    public int size()
    {
        return deck.Count;
    }
}
