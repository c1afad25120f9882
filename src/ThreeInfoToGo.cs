/*
 * Info card playable once the info column holds at least three chips and its last two share an ID.
 */
using UnityEngine;

/// <summary> True </summary>
public class ThreeInfoToGo : InfoCard
{
    public override bool CustomCheck(ChipData[,] boardData)
    {
        int n = GetInfo(boardData);
        if (n < 3) return false;

        return boardData[genre, n - 1].chipID == boardData[genre, n - 2].chipID;
    }
}
