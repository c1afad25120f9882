/*
 * Weapon card playable once the weapon column holds at least three chips and its last two chips
 * share an ID.
 */
using UnityEngine;


/// <summary> True </summary>
public class ThreeWeaponToGo : WeaponCard 
{
    public override bool CustomCheck(ChipData[,] boardData)
    {
        int n = GetWeapon(boardData);
        if (n < 3) return false;

        return boardData[genre, n -1].chipID == boardData[genre, n - 2].chipID;
    }
}
