/*
 * Shared data store set up in Awake. It publishes itself as singleton, gives each chipData entry
 * its array index as systemID, which NetMng sends over the network, and builds a 3×3 cardDeck from
 * the three per-type card arrays.
 */
using UnityEngine;

public class WarehouseMng : MonoBehaviour
{
    public static int CHIP_NUMBER = 4;

    public static WarehouseMng singleton;

    public string playerName;

    public ChipData[] chipData;
    public ChipData[] chipDeck;
    public GameObject ChipPrefab;
    public Transform DynamicCanvas;

    public GameObject[] foodCardDeck;
    public GameObject[] weaponCardDeck;
    public GameObject[] infoCardDeck;
    public GameObject[,] cardDeck;//1:3 cards(v,e,m),2:weapon,3:info
    public GameObject[] allCards;

    public Color[] genreColors;

    public int firstCash = 5000;

    private void Awake()
    {
        singleton = this;
        UpdateCardDeck();

        for(int i = 0; i < chipData.Length; i++)
        {
            chipData[i].systemID = i;
        }
    }

    public void UpdateCardDeck()
    {
        cardDeck = new GameObject[3,3];
        for(int i = 0; i < 3; i++)
        {
            // The row is the card type (food, weapon, info) and the column is one of the first
            // three entries of that type's array, so each array needs at least three entries.
            cardDeck[0, i] = foodCardDeck[i];
            cardDeck[1, i] = weaponCardDeck[i];
            cardDeck[2, i] = infoCardDeck[i];
        }
    }
}
