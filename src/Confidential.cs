/*
 * Info card playable when the last info chip has ID 20 and chip 23 is somewhere on the board.
 */
using UnityEngine;

/// <summary> True </summary>
public class Confidential : InfoCard
{
    public override bool CustomCheck(ChipData[,] boardData)
    {
        int n = GetInfo(boardData);
        return boardData[genre, n-1].chipID == 20 && Includes(23, boardData);
    }
}
