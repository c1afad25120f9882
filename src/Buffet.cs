/*
 * Food card whose extra play condition needs chips 0, 1, 2 and 3 all present somewhere on the
 * board.
 */
using UnityEngine;

/// <summary> False </summary>
public class Buffet : FoodCard
{
    public override bool CustomCheck(ChipData[,] boardData)
    {
        return Includes(0, boardData) && Includes(1, boardData) && Includes(2, boardData) && Includes(3, boardData);
    }
}
