/*
 * Board of chips in three columns, food 0, weapon 1 and info 2, with seven slots each, filled from
 * slot 0 upward. ChipNumbers counts each column, chips holds the objects and chipData the matching
 * data that cards check. PutChip places a chip in the next free slot of its column and sends it
 * there; ClearLine empties a column and sends its chips back to their owners' deck holders. Init
 * runs from Start and sets the static singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChipBoardMng : MonoBehaviour
{
    [Header("Position Adjust")]
    [SerializeField] float XGap = 40f;
    [SerializeField] float YGap = 35f;
    [SerializeField] int xn = 3; //column 갯수
    [SerializeField] int yn = 7; //row 갯수 최대 7개
    [SerializeField] Transform offset;
    [SerializeField] Transform[] foodTransfoms;
    [SerializeField] Transform[] weaponTransfoms;
    [SerializeField] Transform[] infoTransfoms;

    [Header("Game Objects")]
    [SerializeField] Transform canvas;
    [SerializeField] GameObject ChipPrefab;
    [SerializeField] DeckMng selfDeck;

    [Header("Board Data")]
    [SerializeField] int[] ChipNumbers;
    [SerializeField] public ChipData[,] chipData; //2차원 배열
    [SerializeField] public Chip[,] chips; //2차원 배열

    [Header("Test Data")]
    [SerializeField] GameObject SlotImg;

    public static ChipBoardMng singleton;
    void Start() //method Init()
    {
        Init();
    }

    public void Init()
    {
        ChipNumbers = new int[3]; //3개 칸
        chipData = new ChipData[3, 7]; //3열, 7행
        chips = new Chip[3, 7];
        singleton = this;
    }

    public void Deinit()
    {
        ChipNumbers = new int[3]; //3개 칸
        foreach (Chip c in chips)
        {
            if(c != null && c.gameObject != null)
            {
                Destroy(c.gameObject);
            }
        }
        chipData = new ChipData[3, 7]; //3열, 7행
        chips = new Chip[3, 7];
    }

    public void PutChip(Chip chip, string owner)
    {
        // The tens digit of chipID picks the column; for example, ID 23 goes to column 2.
        int gen = chip.chipData.chipID / 10;
        // For a full column, an error is logged and the chip is left where it is.
        if (ChipNumbers[gen] == 7)
        {
            Debug.LogError("You'are Trying to Put a Chip in a Full Line.");
            return;
        }
        chipData[gen, ChipNumbers[gen]] = chip.chipData;
        chips[gen, ChipNumbers[gen]] = chip;
        chip.owner = owner;
        // The chip slides to its slot, then the count advances so the next chip lands in the slot
        // above.
        chip.MoveTo(GetPosition(gen, ChipNumbers[gen]));
        ChipNumbers[gen]++;
    }

    /// <summary>
    /// Spawns a new board chip at position, so it flies from there into its slot.
    /// </summary>
    public void PutChip(ChipData cd, Vector3 position, string owner)
    {
        GameObject go = Instantiate(ChipPrefab, position, Quaternion.identity, canvas);
        Chip chip = go.GetComponent<Chip>();
        chip.Init(cd);
        PutChip(chip, owner);
    }

    [ContextMenu("DispleyTestSlots")]

    public void DisplayTestSlots()
    {
        for (int i = 0; i < xn; i++)
        {
            for (int j = 0; j < yn; j++)
            {
                Instantiate(SlotImg, GetPosition(i, j), Quaternion.identity, canvas);
            }
        }
    }

    public Vector3 GetPosition(int x, int y)
    {
        if (x == 0)
        {
            return foodTransfoms[y].position; //0 ( food 칸에 있는 type position 반환 )
        }
        else if (x == 1)
        {
            return weaponTransfoms[y].position; //1 ( weapon 칸에 있는 type position 반환 )
        }
        else if (x == 2)
        {
            return infoTransfoms[y].position;
        }
        else
        {
            // Fallback grid for columns past 2; with xn 3 and yn 7 the integer halves are 1 and 3,
            // which centres the grid on offset, with XGap applied along up and YGap along right.
            return (Vector3.up * XGap * (x - xn / 2) + Vector3.right * YGap * (y - yn / 2) + offset.position);
        }
    }

    //genre : Kinds of cards
    public void ClearLine(int genre, DeckHolder[] decks)
    {
        // The count is reset first, so later puts restart at slot 0.
        ChipNumbers[genre] = 0;
        for (int i = 0; i < 7; i++)
        {
            // Stops at the first empty slot, since columns fill from slot 0.
            if (chips[genre, i] == null) return;
            // Only the local player's chips, matched by name from WarehouseMng, return to
            // selfDeck, and only when deck holders were passed.
            if (decks.Length > 0 && chips[genre, i].owner == WarehouseMng.singleton.playerName)
            {
                selfDeck.AddChip(chipData[genre, i]);
            }
            foreach (DeckHolder dh in decks)
            {
                // Each chip flies to the first holder with its owner and is destroyed on arrival;
                // a chip with no matching holder is left in place.
                if (dh.owner == chips[genre, i].owner)
                {
                    chips[genre, i].SuicideTo(dh.transform.position);
                    break;
                }
            }
            chipData[genre, i] = null;
        }
    }

    public int GetLineSize(int genre)
    {
        return ChipNumbers[genre];
    }

}
