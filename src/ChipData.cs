/*
 * Asset for one chip; the tens digit of chipID gives its board column, so ID 12 belongs to column
 * 1.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Items/Chips")]
public class ChipData : ScriptableObject
{
    public string chipName;
    public int chipID; //genre 
    public int systemID;  
    public Sprite img;
    public int chipScore;

 
    public int genre()
    {
        return chipID / 10;
    }
}
