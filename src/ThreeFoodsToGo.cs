/*
 * Food card playable once the food column holds at least three chips and its last two share an ID.
 */
using UnityEngine;

/// <summary> True </summary>
public class ThreeFoodsToGo : FoodCard
{
    public override bool CustomCheck (ChipData[,] boardData)
    {
        int n = GetFood(boardData);
        if (n < 3) return false;

        return boardData[genre, n-1].chipID == boardData[genre, n-2].chipID;
    }
}
