using UnityEngine;

/// <summary> False </summary>
public class ProfessionalRecipe : FoodCard
{
    public override bool CustomCheck(ChipData[,] boardData) //forbidden if
    {
        return Includes(23, boardData);
    }
}
