/*
 * Shows a cash amount as text that counts from the previous value to the current one over SyncTime
 * seconds after each change.
 */
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CashIndicator : MonoBehaviour
{
    [SerializeField] Text target;
    int currentCash = 0;
    int prevCash = 0;
    int maxCash = 0;

    [SerializeField] float SyncTime = 1f;

    float SyncingTime = 0;

    [SerializeField] string header = "CASH : ";
    bool canAnimate = false;

    /// <summary>
    /// The first frames after Init count the display up from 0 to max.
    /// </summary>
    public void Init(int max)
    {
        maxCash = max;
        prevCash = 0;
        currentCash = max;
        SyncingTime = 0;
        canAnimate = true;
    }

    /// <summary>
    /// Returns the amount actually taken: with 300 left, taking 500 sets cash to 0 and returns 300,
    /// while taking 100 leaves 200 and returns 100.
    /// </summary>
    public int TakeCash(int amount)
    {
        prevCash = currentCash;
        if (currentCash < amount)
        {
            currentCash = 0;
            canAnimate = true;
            SyncingTime = 0;
            return prevCash;
        }
        else
        {
            currentCash -= amount;
            canAnimate = true;
            SyncingTime = 0;
            return amount;
        }
    }

    public int GetCash()
    {
        return currentCash;
    }

    private void FixedUpdate()
    {
        if (!canAnimate) return;

        SyncingTime += Time.deltaTime;
        if (SyncingTime > SyncTime)
        {
            SyncingTime = SyncTime;
            // D5 pads to five digits, so 420 shows as 00420; the final value is written once, and
            // then the animation stops.
            target.text = header + currentCash.ToString("D5");
            canAnimate = false;
        }
        else
        {
            // The lerped value is truncated to an int for display.
            target.text = header + ((int)Mathf.Lerp(prevCash, currentCash, SyncingTime / SyncTime)).ToString("D5");
        }
    }

}
