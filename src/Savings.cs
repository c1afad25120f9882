using UnityEngine;

/// <summary> False </summary>
public class Savings : FoodCard
{
    public override bool CustomCheck(ChipData[,] boardData) //forbidden if
    {
        return GetRawScore(boardData) < 600;
    }
}
