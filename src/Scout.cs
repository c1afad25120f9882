/*
 * Weapon card playable when chip 21 is on the board but chip 10 is not.
 */
using UnityEngine;

/// <summary> False </summary>
public class Scout : WeaponCard
{
    public override bool CustomCheck(ChipData[,] boardData)
    {
        return Includes(21, boardData) && !Includes(10, boardData);
    }
}
