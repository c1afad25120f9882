/*
 * Info card playable when the last filled slot of the info column holds chip 23.
 */
using UnityEngine;

/// <summary> True </summary>
public class Digital : InfoCard
{
    public override bool CustomCheck(ChipData[,] boardData)
    {
        int n = GetInfo(boardData);
        return boardData[2, n - 1].chipID == 23;
    }
}
