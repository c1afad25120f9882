/*
 * Base for food cards: Init sets genre 0, and the raw score is scaled by two percentage modifiers,
 * one for the player and one for others.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class FoodCard : Card
{
    [Header("Food Card Stats")]
    [SerializeField] int friendScoreModifier;
    [SerializeField] int selfScoreModifier;

    public override void Init(TurnMng turn)
    {
        base.Init(turn);
        genre = 0;
    }
    /// <summary>
    /// Integer math truncates; for example, raw 500 with a modifier of 150 gives 750.
    /// </summary>
    public int GetSelfScore(ChipData[,] data)
    {
        return GetRawScore(data) * selfScoreModifier / 100;
    }
    public int GetOtherScore(ChipData[,] data)
    {
        return GetRawScore(data) * friendScoreModifier / 100;
    }

}
