/*
 * Base for weapon cards: Init sets genre 1, GetDamage returns the raw weapon-column score, and
 * GetScore scales it by gainModifier percent.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class WeaponCard : Card
{
    [Header("Weapon Card Stats")]
    [SerializeField] int gainModifier;

    public override void Init(TurnMng turn)
    {
        base.Init(turn);
        genre = 1;
    }

    public int GetDamage(ChipData[,] data)
    {
        return GetRawScore(data);
    }

    public int GetScore(ChipData[,] data)
    {
        // Integer division truncates; for example, raw 250 at 30 percent gives 75.
        return GetRawScore(data) * gainModifier / 100;
    }
}
