/*
 * Base for info cards: Init sets genre 2, and GetScore scales the raw info score by scoreModifier
 * percent, so raw 300 at 50 gives 150.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class InfoCard : Card
{
    [Header("Info Card Stats")]
    [SerializeField] int scoreModifier;


    public override void Init(TurnMng turn)
    {
        base.Init(turn);
        genre = 2;
    }
    public int GetScore(ChipData[,] data)
    {
        return GetRawScore(data) * scoreModifier / 100;
    }
}
