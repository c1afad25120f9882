/*
 * Swaps the screen between the four in-game canvases and the home canvas; each method turns one
 * group on and the other off, so only one group is visible after either call.
 */
using UnityEngine;

public class PanelsMng : MonoBehaviour
{
    [Header("Game Canvas")]
    [SerializeField] GameObject dynamicCanvas;
    [SerializeField] GameObject handCanvas;
    [SerializeField] GameObject cardCanvas;
    [SerializeField] GameObject scoreCanvas;

    [Header("Home Canvas")]
    [SerializeField] GameObject homeCanvas;

    public void ActivateGame()
    {
        dynamicCanvas.SetActive(true);
        handCanvas.SetActive(true);
        cardCanvas.SetActive(true);
        scoreCanvas.SetActive(true);
        homeCanvas.SetActive(false);
    }

    public void ActivateHome()
    {
        dynamicCanvas.SetActive(false);
        handCanvas.SetActive(false);
        cardCanvas.SetActive(false);
        scoreCanvas.SetActive(false);
        homeCanvas.SetActive(true);
    }
}
