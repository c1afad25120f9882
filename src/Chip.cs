/*
 * UI chip that either rests in a player's hand or flies to a target position. FixedUpdate eases it
 * toward that position, or holds it raised while staged, and SuicideTo makes it destroy itself on
 * arrival. Clicks on an interactable chip that was given a hand go to HandMng to stage it and to
 * TurnMng to play it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using JetBrains.Annotations;
using UnityEngine.EventSystems;

public class Chip : MonoBehaviour, IPointerDownHandler
{
    public ChipData chipData;
    public string owner { get; set; } = "";

    TurnMng turnMng;

    float movingTime;

    static float moveSpeed = 1f;
    /// <summary>
    /// Set by SuicideTo; the chip destroys itself once its move finishes.
    /// </summary>
    bool killSwitch = false;

    int id;

    [Header("Hand Button Function")]
    [SerializeField] bool isStaged = false;
    [SerializeField] bool interactable = false;
    static float stageMoveHeight = 15f;
    /// <summary>
    /// Shared counter that gives each initialised chip a new id for Is to compare.
    /// </summary>
    static int nextId = 0;
    HandMng handManager;

    private Vector3 position;

    private void FixedUpdate()
    {
        if (isStaged)
        {
            // Staged chips sit stageMoveHeight units above their resting spot, and the move timer
            // is not advanced.
            transform.position = position + Vector3.up * stageMoveHeight;
        }
        else
        {
            movingTime += Time.deltaTime;
            if (movingTime >= moveSpeed)
            {
                movingTime = moveSpeed;
                if (killSwitch) Destroy(gameObject);
            }
            // Lerps from the current position each frame with a growing factor, so the chip eases
            // in and lands exactly on position when movingTime reaches moveSpeed.
            transform.position = Vector3.Lerp(transform.position, position, movingTime / moveSpeed);
        }
    }

    /// <summary>
    /// For chips without a hand: with no HandMng set, clicks do nothing.
    /// </summary>
    public void Init(ChipData cd)
    {
        killSwitch = false;
        id = nextId; nextId++;
        chipData = cd;
        GetComponent<Image>().sprite = chipData.img;
    }

    /// <summary>
    /// For hand chips, which receive the managers that their clicks are sent to.
    /// </summary>
    public void Init(ChipData cd, HandMng hand, TurnMng turn)
    {
        killSwitch = false;
        id = nextId; nextId++;
        chipData = cd;
        GetComponent<Image>().sprite = chipData.img;
        handManager = hand;
        turnMng = turn;
    }

    public bool Is(Chip c)
    {
        return (id == c.id);
    }

    public void MoveTo(Vector2 dst)
    {
        movingTime = 0;
        position = dst;
    }

    public void MoveTo(Vector3 dst)
    {
        movingTime = 0;
        position = dst;
    }

    public void SuicideTo(Vector2 dst)
    {
        movingTime = 0;
        position = dst;
        killSwitch = true;
    }

    public void Stage(bool b)
    {
        isStaged = b;
        if (!b)
        {
            // Unstaging snaps straight back to the resting spot instead of easing.
            transform.position = position;
        }
    }

    public void SetInteractable(bool b)
    {
        interactable = b;
    }

    void OnMouseDown()
    {
    }

    void OnMouseEnter()
    {
        Debug.Log("Mouse Entered");
    }

    /// <summary>
    /// A click on an unstaged chip stages it through the hand manager; a click on the staged chip
    /// plays it through TurnMng.Put.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!interactable) return;
        if (isStaged)
        {
            if (handManager != null)
                turnMng.Put(this); 
        }
        else
        {
            Debug.Log("Stage Initiated");
            if (handManager != null)
               handManager.Stage(this);
        }
    }
}
