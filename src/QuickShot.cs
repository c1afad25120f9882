/*
 * Weapon card playable when the weapon column holds at least two chips with ID 11, counted over
 * all seven slots.
 */
using UnityEngine;

/// <summary> True </summary>
public class QuickShot : WeaponCard
{
    public override bool CustomCheck(ChipData[,] boardData)
    {
        int n = 0;
        for (int i = 0; i < 7; i++)
        {
            if (boardData[1, i] != null && boardData[1, i].chipID == 11)
            {
                n++;
            }
        }
        return n > 1;
    }
}
