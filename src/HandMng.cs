/*
 * Manages a hand of three chip slots. Init records the deck position and draws three chips,
 * filling slots 0, 1 and 2. DrawChip fills the first empty slot with a chip taken from the DeckMng
 * and moves it to that slot's position. Stage highlights one chip, and RemoveChip frees a slot so
 * the next DrawChip refills it.
 */
using UnityEngine;

public class HandMng : MonoBehaviour
{
    [Header("Colleague")]
    [SerializeField] private TurnMng turnMng;
    [SerializeField] private CardPanelMng cardPanelMng;

    [Header("Hand Info")]
    [SerializeField] private DeckMng deck;
    [SerializeField] private float delta;
    [SerializeField] private Transform Position;
    [SerializeField] private Vector3 deckPosition;

    [Header("Hand Stats")]
    [SerializeField] private bool[] isEmpty;
    [SerializeField] private Chip[] chips;


    [Header("Chip Positions")]
    [SerializeField] private Transform[] chipPositions;

    private WarehouseMng warehouse;

    [ContextMenu("Init")]
    public void Init(Vector3 deck)
    {
        isEmpty = new bool[] { true, true, true };
        chips = new Chip[3];
        warehouse = WarehouseMng.singleton;
        deckPosition = deck;
        DrawChip();
        DrawChip();
        DrawChip();
    }

    public void Deinit()
    {
        isEmpty = null;
        foreach (Chip c in chips) Destroy(c.gameObject);
    }

    [ContextMenu("Draw Chip")]
    public void DrawChip()
    {
        for (int i = 0; i < isEmpty.Length; i++)
        {
            if (isEmpty[i])
            {
                GameObject go = Instantiate(warehouse.ChipPrefab, deckPosition, Quaternion.identity, warehouse.DynamicCanvas);
                Chip c = go.GetComponent<Chip>();
                chips[i] = c;
                c.Init(deck.PopRandomChip(), this, turnMng);
                c.MoveTo(chipPositions[i].position);
                isEmpty[i]=false;
                return;
            }
        }
        Debug.LogError("You are Trying to Draw a Chip but the Hand if Full");
    }

    public void SetInteractable(bool b)
    {
        foreach(Chip c in chips)
        {
            c.SetInteractable(b);
        }
    }

    /// <summary>
    /// Closes the card panel first, then stages only the chip matching c and unstages the rest.
    /// Empty slots are skipped.
    /// </summary>
    public void Stage(Chip c)
    {
        cardPanelMng.Close();
        foreach (Chip chip in chips)
        {
            if (chip == null)
            {
                continue;
            }
            if (chip.Is(c))
            {
                chip.Stage(true);
            }
            else
            {
                chip.Stage(false);
            }
        }
    }

    public void Destage()
    {
        foreach (Chip c in chips) if(c!=null) c.Stage(false);
    }

    /// <summary>
    /// Clears every slot holding a chip equal to c and marks it empty. The chip object itself is
    /// not destroyed here.
    /// </summary>
    public void RemoveChip(Chip c)
    {
        for (int i = 0; i < chips.Length; i++)
        {
            if (chips[i].Is(c))
            {
                chips[i] = null;
                isEmpty[i] = true;
            }
        }
    }
}
