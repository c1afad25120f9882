using UnityEngine;

/// <summary> False </summary>
public class HighCalorie : FoodCard
{
    public override bool CustomCheck(ChipData[,] boardData) //forbidden if
    {
        return GetRawScore(boardData) >= 1200;
    }
}
