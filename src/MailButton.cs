/*
 * Switches a UI Image between a notification sprite and a check sprite, and between a default and
 * an active color, and shows or hides the whole object; either setter can be called first because
 * each one fetches the Image when it is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailButton : MonoBehaviour
{
    [Header("Sprites")]
    [SerializeField] Sprite mailSprite; //Notification
    [SerializeField] Sprite checkSprite;

    [Header("Colors")]
    [SerializeField] Color defaultColor;
    [SerializeField] Color activeColor;

    private Image img;

    /// <summary>
    /// Looks up the Image only on the first call and reuses the cached reference afterwards.
    /// </summary>
    private void GetImage()
    {
        if(img == null)img = GetComponent<Image>();
    }

    public void SetChecked(bool b)
    {
        GetImage();
        if (b)
        {
            img.sprite = checkSprite;
        }
        else
        {
            img.sprite = mailSprite;
        }
    }

    public void SetColor(bool b)
    {
        GetImage();
        if (b)
        {
            img.color = activeColor;
        }
        else
        {
            img.color = defaultColor;
        }
    }

    public void SetVisible(bool b)
    {
        gameObject.SetActive(b);
    }
}
