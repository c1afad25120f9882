/*
 * Weapon card playable when the last filled slot of the weapon column holds chip ID 10.
 */
using UnityEngine;

/// <summary> True </summary>
public class CQB : WeaponCard
{
    public override bool CustomCheck(ChipData[,] boardData)
    {
        int n = GetWeapon(boardData);
        return boardData[1, n - 1].chipID == 10;
    }
}
