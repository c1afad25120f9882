/*
 * Builds the deck-editing screen for three card genres: food, weapon and info, indexed 0, 1 and 2.
 * Each genre has a choice panel listing every warehouse card of that type and a stage panel
 * holding at most three card buttons. Init must run first: it sets the singleton, allocates the
 * slots, pads the layouts, fills both panel sets from WarehouseMng.singleton and shows genre 0.
 * AddCard and RemoveCard edit the staged slots and the per-genre counts in numbers, then refresh
 * the save button. That button shows only when every genre is full and the staged deck differs
 * from the warehouse deck; SaveIntoWarehouse copies the staged cards back.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeckPanelMng : MonoBehaviour
{
    [Header("Panels")]
    [SerializeField] private GameObject foodPanel;
    [SerializeField] private GameObject weaponPanel;
    [SerializeField] private GameObject infoPanel;

    [SerializeField] private GameObject foodChoicePanel;
    [SerializeField] private GameObject weaponChoicePanel;
    [SerializeField] private GameObject infoChoicePanel;

    [SerializeField] private GameObject foodStagePanel;
    [SerializeField] private GameObject weaponStagePanel;
    [SerializeField] private GameObject infoStagePanel;

    [SerializeField] private GameObject saveButton;

    [Header("Data")]
    [SerializeField] private GameObject[] foodCards;
    [SerializeField] private GameObject[] weaponCards;
    [SerializeField] private GameObject[] infoCards;
    /// <summary>
    /// Count of occupied stage slots per genre, indexed 0 food, 1 weapon, 2 info. AddCard,
    /// RemoveCard and LoadFromWarehouse keep it in step with the non-null entries of the three card
    /// arrays.
    /// </summary>
    private int[] numbers;

    [Header("Prefab")]
    [SerializeField] private GameObject cardButtonPrefab;

    [SerializeField] private int padding = 10;

    /// <summary>
    /// Any value other than 0, 1 or 2 makes SelectGenre hide all three genre panels.
    /// </summary>
    private int selectedGenre = 0;

    /// <summary>
    /// Assigned in Init, not on load, so it stays null until Init has run.
    /// </summary>
    public static DeckPanelMng singleton = null;

    private WarehouseMng warehouse;

    public void Init()
    {
        singleton = this;

        // Any inspector-assigned arrays are replaced with three empty slots each, one per deck
        // position of that genre.
        foodCards = new GameObject[3];
        weaponCards = new GameObject[3];
        infoCards = new GameObject[3];

        numbers = new int[3];

        warehouse = WarehouseMng.singleton;

        // The local RectOffset shadows the int field, so this.padding is the field. With padding
        // 10, every layout group gets 10 on the left, right, top and bottom.
        RectOffset padding = new RectOffset(this.padding, this.padding, this.padding, this.padding);

        foodChoicePanel.GetComponent<HorizontalLayoutGroup>().padding = padding;
        weaponChoicePanel.GetComponent<HorizontalLayoutGroup>().padding = padding;
        infoChoicePanel.GetComponent<HorizontalLayoutGroup>().padding = padding;
        foodStagePanel.GetComponent<HorizontalLayoutGroup>().padding = padding;
        weaponStagePanel.GetComponent<HorizontalLayoutGroup>().padding = padding;
        infoStagePanel.GetComponent<HorizontalLayoutGroup>().padding = padding;

        // LoadFromWarehouse needs the arrays and counts allocated above.
        LoadChoiceFromWarehouse();
        LoadFromWarehouse();
        SelectGenre(0);
    }

    public void SelectGenre(int i)
    {
        selectedGenre = i;
        foodPanel.SetActive(false);
        weaponPanel.SetActive(false);
        infoPanel.SetActive(false);
        switch (selectedGenre)
        {
            case 0:
                foodPanel.SetActive(true);
                break;
            case 1:
                weaponPanel.SetActive(true);
                break;
            case 2:
                infoPanel.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The type of the Card component picks the genre. A card of none of the three types changes
    /// nothing, but the save button is still refreshed. The first null slot is filled: after slot 1
    /// is removed, slots [A, null, C] take the new button at index 1. A full genre ignores the
    /// call, and the count check ensures a free slot exists while the counts match the arrays.
    /// </summary>
    public void AddCard(GameObject card)
    {
        if (card.GetComponent<Card>() is FoodCard)
        {
            if (numbers[0] < 3)
            {
                int index = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (foodCards[i] == null)
                    {
                        index = i;
                        break;
                    }
                }
                // Staged buttons get true and their slot index, which RemoveCard later uses as
                // pos. Choice buttons get false and -1.
                foodCards[index] = Instantiate(cardButtonPrefab, foodStagePanel.transform);
                foodCards[index].GetComponent<CardButton>().Init(card, true, index);
                numbers[0]++;
            }
        }
        else if (card.GetComponent<Card>() is WeaponCard)
        {
            if (numbers[1] < 3)
            {
                int index = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (weaponCards[i] == null)
                    {
                        index = i;
                        break;
                    }
                }
                weaponCards[index] = Instantiate(cardButtonPrefab, weaponStagePanel.transform);
                weaponCards[index].GetComponent<CardButton>().Init(card, true, index);
                numbers[1]++;
            }
        }
        else if (card.GetComponent<Card>() is InfoCard)
        {
            if (numbers[2] < 3)
            {
                int index = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (infoCards[i] == null)
                    {
                        index = i;
                        break;
                    }
                }
                infoCards[index] = Instantiate(cardButtonPrefab, infoStagePanel.transform);
                infoCards[index].GetComponent<CardButton>().Init(card, true, index);
                numbers[2]++;
            }
        }
        HandleSaveButton();
    }

    /// <summary>
    /// Destroys the button in slot pos (0 to 2) of the genre and nulls the slot so AddCard can
    /// reuse it. The genre count drops by one. An unknown genre changes nothing except the save
    /// button refresh.
    /// </summary>
    public void RemoveCard(int genre, int pos)
    {
        switch (genre)
        {
            case 0:
                Destroy(foodCards[pos]);
                foodCards[pos] = null;
                numbers[0]--;
                break;

            case 1:
                Destroy(weaponCards[pos]);
                weaponCards[pos] = null;
                numbers[1]--;
                break;

            case 2:
                Destroy(infoCards[pos]);
                infoCards[pos] = null;
                numbers[2]--;
                break;

            default:
                break;
        }
        HandleSaveButton();
    }

    /// <summary>
    /// Rebuilds all nine stage slots from the warehouse decks, replacing any existing buttons. The
    /// counts are set to 3 because every slot is refilled. This method does not refresh the save
    /// button.
    /// </summary>
    public void LoadFromWarehouse()
    {
        numbers[0] = 3;
        numbers[1] = 3;
        numbers[2] = 3;

        // DestoyCards

        WarehouseMng warehouse = WarehouseMng.singleton;

        for (int i = 0; i < 3; i++)
        {
            // Destroy is deferred to the end of the frame, but the slot reference is overwritten
            // at once.
            if (foodCards[i] != null) Destroy(foodCards[i]);
            if (weaponCards[i] != null) Destroy(weaponCards[i]);
            if (infoCards[i] != null) Destroy(infoCards[i]);
            foodCards[i] = Instantiate(cardButtonPrefab, foodStagePanel.transform);
            weaponCards[i] = Instantiate(cardButtonPrefab, weaponStagePanel.transform);
            infoCards[i] = Instantiate(cardButtonPrefab, infoStagePanel.transform);
            // Each warehouse deck must hold at least three entries.
            foodCards[i].GetComponent<CardButton>().Init(warehouse.foodCardDeck[i], true, i);
            weaponCards[i].GetComponent<CardButton>().Init(warehouse.weaponCardDeck[i], true, i);
            infoCards[i].GetComponent<CardButton>().Init(warehouse.infoCardDeck[i], true, i);
        }
    }

    /// <summary>
    /// Creates one choice button per card in allCards, parented by its type. Cards of any other
    /// type get no button. Nothing here clears the choice panels first, so each call adds another
    /// full set.
    /// </summary>
    public void LoadChoiceFromWarehouse()
    {
        foreach (GameObject i in WarehouseMng.singleton.allCards)
        {
            Card c = i.GetComponent<Card>();
            GameObject cardButton = null;
            if (c is FoodCard)
            {
                cardButton = Instantiate(cardButtonPrefab, foodChoicePanel.transform);
            }
            if (c is WeaponCard)
            {
                cardButton = Instantiate(cardButtonPrefab, weaponChoicePanel.transform);
            }
            if (c is InfoCard)
            {
                cardButton = Instantiate(cardButtonPrefab, infoChoicePanel.transform);
            }

            if (cardButton != null) cardButton.GetComponent<CardButton>().Init(i, false, -1);
        }
    }

    private void HandleSaveButton()
    {
        saveButton.SetActive(CheckStaged());
    }

    /// <summary>
    /// Returns true only when all three genres are full and at least one slot differs by name from
    /// the warehouse card at the same position. For example, warehouse food [A, B, C] and staged
    /// [A, C, B] differ at index 1, so a conflict is logged and true is returned. Because the
    /// comparison is by position, a reordered deck counts as changed.
    /// </summary>
    private bool CheckStaged()
    {
        // Any genre with fewer than three cards keeps the save button hidden. This also guarantees
        // that all nine slots are non-null for the loop below.
        if (!numbers[0].Equals(3) || !numbers[1].Equals(3) || !numbers[2].Equals(3)) return false;
        for (int i = 0; i < 3; i++)
        {
            if (!foodCards[i].GetComponent<CardButton>().GetName().Equals(warehouse.foodCardDeck[i].name))
            {
                Debug.Log("Deck Conflict at food : " + foodCards[i].GetComponent<CardButton>().GetName() + ", " + warehouse.foodCardDeck[i].name);
                return true;
            }
            if (!weaponCards[i].GetComponent<CardButton>().GetName().Equals(warehouse.weaponCardDeck[i].name))
            {
                Debug.Log("Deck Conflict at weapon : " + weaponCards[i].GetComponent<CardButton>().GetName() + ", " + warehouse.weaponCardDeck[i].name);
                return true;
            }
            if (!infoCards[i].GetComponent<CardButton>().GetName().Equals(warehouse.infoCardDeck[i].name))
            {
                Debug.Log("Deck Conflict at info : " + infoCards[i].GetComponent<CardButton>().GetName() + ", " + warehouse.infoCardDeck[i].name);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Refuses to save and logs an error unless every genre holds three cards. The
    /// non-short-circuit | evaluates all three tests but gives the same result as ||. The staged
    /// _card references are copied into the warehouse decks before UpdateCardDeck runs.
    /// </summary>
    public void SaveIntoWarehouse()
    {
        if (!numbers[0].Equals(3) | !numbers[1].Equals(3) | !numbers[2].Equals(3))
        {
            Debug.LogError("You are Trying to Save Card Deck but there's missing Cards.");
            return;
        }

        WarehouseMng warehouse = WarehouseMng.singleton;

        for (int i = 0; i < 3; i++)
        {
            warehouse.foodCardDeck[i] = foodCards[i].GetComponent<CardButton>()._card;
            warehouse.weaponCardDeck[i] = weaponCards[i].GetComponent<CardButton>()._card;
            warehouse.infoCardDeck[i] = infoCards[i].GetComponent<CardButton>()._card;
        }

        warehouse.UpdateCardDeck();

        // The staged names now match the warehouse, so CheckStaged returns false and the button
        // hides.
        HandleSaveButton();
    }
}
