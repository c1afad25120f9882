/*
 * Info card whose extra play condition is that no chip with ID 23 is anywhere on the board.
 */
using UnityEngine;

/// <summary> False </summary>
public class Analog : InfoCard
{
    public override bool CustomCheck(ChipData[,] boardData)
    {
        return !Includes(23, boardData);
    }
}
