/*
 * Sliding card panel that holds a 3 by 3 grid of cards, one row of three per genre, and shows only
 * the selected genre's row. Init must run before LoadFromWarehouse, which fills the grid, and
 * FixedUpdate does nothing until Init has finished. Tab presses are queued by PressButton and
 * applied in FixedUpdate once the current slide ends. HighlightHittable locks the panel open for a
 * forced play and marks which cards accept the board; ResetHighlight undoes that.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class CardPanelMng : MonoBehaviour
{
    [SerializeField] float width;
    [SerializeField] float tabHeight;
    [SerializeField] float panelHeight;
    /// <summary>
    /// Full height, tab plus body; Open and Close derive their start and end points from it.
    /// </summary>
    float height;
    [SerializeField] float noHitHeight;

    RectTransform rectTransform;
    WarehouseMng warehouse;

    /// <summary>
    /// While set, a press on the selected genre's tab neither opens nor closes the panel;
    /// HighlightHittable sets it and ResetHighlight clears it.
    /// </summary>
    [SerializeField] bool isLocked = false;
    [SerializeField] bool isInited = false;
    /// <summary>
    /// When set, Open shifts its open height by noHitHeight to make room for the no-hit button.
    /// </summary>
    [SerializeField] bool includeNoHit = false;

    [Header("Card Size")]
    [SerializeField] float cardWidth = 60;
    [SerializeField] float cardHeight = 85;

    [SerializeField] GameObject tab;
    [SerializeField] GameObject panel;
    float openHeight;

    [SerializeField] RectTransform noHitButtonRect;


    [Header("Colleague")]
    [SerializeField] TurnMng turnMng;
    [SerializeField] HandMng handMng;
    [SerializeField] NoHitButton noHitButton;

    [Header("Animation Stats")]
    [SerializeField] float movingTime;
    /// <summary>
    /// Used as the slide duration in seconds; movingTime runs from 0 up to it.
    /// </summary>
    [SerializeField] float moveSpeed;

    /// <summary>
    /// The slide runs from position to prevPosition, so prevPosition holds the end point and
    /// position the start.
    /// </summary>
    [SerializeField] float prevPosition;
    [SerializeField] float position;
    [SerializeField] bool isOpen;

    [SerializeField] Transform[] cardPositions;
    [SerializeField] float cardsGap;
    [SerializeField] Transform cardParent;

    [Header("Button Status")]
    [SerializeField] int pressedGenre;
    [SerializeField] bool pressed;
    [SerializeField] Color highlightColor;
    [SerializeField] Color unlitColor;

    [Header("Content")]
    [SerializeField] Card[,] cards;
    [SerializeField] int selectedGenre;

    [ContextMenu("Initialize")]
    public void Init()
    {
        noHitButton.Init(turnMng);
        noHitButton.Activate(false);
        isLocked = false;
        warehouse = WarehouseMng.singleton;
        cards = new Card[3, 3];
        height = tabHeight + panelHeight;

        rectTransform = GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(width, tabHeight + panelHeight);

        tab.GetComponent<RectTransform>().sizeDelta = new Vector2(width, tabHeight);
        panel.GetComponent<RectTransform>().sizeDelta = new Vector2(width, panelHeight);
        noHitButtonRect.sizeDelta = new Vector2(width, noHitHeight);
        selectedGenre = 0;
        // Marked open so the following Close does not return early and instead sets up the closed
        // position.
        isOpen = true;
        includeNoHit = false;
        Close();
        isInited = true;
    }

    public void Deinit()
    {
        noHitButton.Activate(false);
        // Destroys the nine card objects; a later Init replaces the array itself.
        foreach (Card c in cards)
        {
            Destroy(c.gameObject);
        }
        isLocked = false;
        includeNoHit = false;
        isInited = false;
    }

    public void FixedUpdate()
    {
        if(!isInited) return;

        HandleButton();

        // Inside FixedUpdate, Time.deltaTime gives the fixed step; clamping keeps the lerp factor
        // at most 1 so the panel stops exactly at its end point.
        movingTime += Time.deltaTime;
        if (movingTime > moveSpeed)
        {
            movingTime = moveSpeed;
        }

        // With tabHeight 40 and panelHeight 100, height is 140: Close slides y from 70 to -30, and
        // Open without the no-hit button slides it from -30 to 70.
        rectTransform.anchoredPosition = new Vector2(0, Mathf.Lerp(position, prevPosition, movingTime / moveSpeed));

    }

    [ContextMenu("Load From Warehouse")]
    public void LoadFromWarehouse()
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // All three cards of a genre spawn at that genre's position under cardParent and
                // are resized to cardWidth by cardHeight.
                GameObject go = Instantiate(warehouse.cardDeck[i, j], cardPositions[i].position, Quaternion.identity, cardParent);
                go.GetComponent<RectTransform>().sizeDelta = new Vector2(cardWidth, cardHeight);
                cards[i, j] = go.GetComponent<Card>();
                if (cards[i,j] == null) Debug.LogError("Cards [ " + i.ToString() + ", " + j.ToString() + " ] is null!");
                // Only the selected genre's row starts visible; Init hands each card the TurnMng
                // that its clicks are reported to.
                cards[i, j].Display(i == selectedGenre);
                cards[i, j].Init(turnMng);
            }
        }
    }
    [ContextMenu("Open")]
    public void Open()
    {
        if (isOpen) return;

        handMng.Destage();

        movingTime = 0;
        isOpen = true;

        prevPosition = height / 2;
        if(includeNoHit)
        {
            // With the no-hit button the start point rises by noHitHeight, e.g. from -30 to 0 with
            // noHitHeight 30, while the end point stays at height / 2.
            openHeight = height / 2 - panelHeight + noHitHeight;
        }
        else
        {
            openHeight = height / 2 - panelHeight;
            
        }
        position = openHeight;
    }
    [ContextMenu("Close")]
    public void Close()
    {
        if (!isOpen) return;
        movingTime = 0;
        isOpen = false;

        prevPosition = height / 2 - panelHeight;
        position = height / 2;
    }

    void HandleButton()
    {
        // Waits until the current slide has finished, so a press made during a slide is applied
        // afterwards.
        if (movingTime < moveSpeed | !pressed) return;
        Debug.Log("Card Tab Pressed!");

        // A queued press is consumed once; several presses before this runs keep only the last
        // genre.
        pressed = false;
        if (pressedGenre == selectedGenre)
        {
            // A locked panel ignores toggling on the current tab, though another genre's tab still
            // switches genre below.
            if (isLocked) return;
            if (isOpen)
            {
                Close();
            }
            else
            {
                Open();
            }
        }
        else
        {
            // Switching genre always opens the panel; Open returns at once if it is already open.
            SelectGenre(pressedGenre);
            Open();
        }
    }

    /// <summary>
    /// Only records the press; HandleButton applies it on a later FixedUpdate.
    /// </summary>
    public void PressButton(int genre)
    {
        pressed = true;
        pressedGenre = genre;
    }

    /// <summary>
    /// Shows the three cards of the given genre and hides the other six.
    /// </summary>
    public void SelectGenre(int genre)
    {
        selectedGenre = genre;
        for (int i = 0; i < 3; i++)
        {
            if (i == genre)
            {
                for (int j = 0; j < 3; j++)
                {
                    cards[i, j].Display(true);
                }
            }
            else
            {
                for (int j = 0; j < 3; j++)
                {
                    cards[i, j].Display(false);
                }
            }
        }

    }

    /// <summary>
    /// True when at least one of the three cards of that genre accepts the board, meaning it passes
    /// both its minimum count check and its own condition.
    /// </summary>
    public bool Hittable(ChipData[,] data, int genre)
    {
        for (int i = 0; i < 3; i++)
        {
            if (cards[genre, i] == null) Debug.LogError("Cards [ " + genre.ToString() + ", "+ i.ToString() + " ] is null!");
            if (cards[genre, i].Accept(data)) return true;
        }

        return false;
    }

    public void HighlightHittable(ChipData[,] data, int genre)
    {
        // Reveals the no-hit button, selects the genre and grows the panel by noHitHeight before
        // opening.
        noHitButton.Activate(true);
        Debug.Log("Highlight Hittable Called!");
        SelectGenre(genre);
        // Set before Open, which reads it to compute the open height.
        includeNoHit = true;
        rectTransform.sizeDelta = new Vector2(width, tabHeight + panelHeight + noHitHeight);

        Open();

        // Locked after opening, so this genre's tab cannot close the panel until ResetHighlight
        // runs.
        isLocked = true;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (i == genre)
                {
                    // Cards of the forced genre light up and become clickable only if they accept
                    // the board; all other cards are dimmed and disabled.
                    if (cards[i, j].Accept(data))
                    {
                        cards[i, j].SetColor(highlightColor);
                        cards[i, j].SetInteractable(true);
                    }
                    else
                    {
                        cards[i, j].SetColor(unlitColor);
                        cards[i, j].SetInteractable(false);
                    }
                }
                else
                {
                    cards[i, j].SetColor(unlitColor);
                    cards[i, j].SetInteractable(false);
                }
            }
        }
    }

    public void ResetHighlight()
    {
        noHitButton.Activate(false);
        isLocked = false;
        includeNoHit = false;
        // Restores the original size and closes the panel.
        rectTransform.sizeDelta = new Vector2(width, tabHeight + panelHeight);
        Close();
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // highlightColor is the normal look, so every card returns to it, but none stays
                // clickable.
                cards[i, j].SetColor(highlightColor);
                cards[i, j].SetInteractable(false);
            }
        }
    }
}
