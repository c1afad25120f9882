/*
 * Info card playable when at least two chips with ID 22 sit in the info column, counted from slot
 * 0 up to the first empty slot.
 */
using UnityEngine;

/// <summary> True </summary>
public class WideCommunication : InfoCard
{
    public override bool CustomCheck(ChipData[,] boardData)
    {
        int cnt = 0;
        for (int i = 0; i < 7; i++)
        {
            if (boardData[2, i] == null) break;
            if (boardData[2, i].chipID == 22) cnt++;
        }
        return cnt > 1;
    }
}
