/*
 * Tints its image with the warehouse colour for a forbidden genre index and resets it to white on
 * Deinit.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForbiddenGenre : MonoBehaviour
{
    public void ForbidGenre(int i)
    {
        GetComponent<Image>().color = WarehouseMng.singleton.genreColors[i];
    }
    public void Deinit()
    {
        GetComponent<Image>().color = Color.white;
    }
}
