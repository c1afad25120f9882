/*
 * Info card playable when the last weapon chip is 12 and no chip 13 is on the board; n > 0 guards
 * against an empty weapon column.
 */
using UnityEngine;

/// <summary> False </summary>
public class Monopoly : InfoCard
{
    public override bool CustomCheck(ChipData[,] boardData)
    {
        int n = GetWeapon(boardData);
        return n > 0 && !Includes(13, boardData) && boardData[1, n - 1].chipID == 12;
    }
}
