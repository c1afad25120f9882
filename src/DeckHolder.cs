/*
 * Destination that a player's cleared chips fly to, matched by owner name.
 */
using UnityEngine;

public class DeckHolder : MonoBehaviour
{
    public string owner { get; set; } = "";
}
