/*
 * Switches the home screen between paired buttons and panels. Select shows the panel at id and
 * gives its button selectedColor, while every other panel is hidden and its button reset. Init
 * publishes the instance as the singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeSelectorMng : MonoBehaviour
{
    public static HomeSelectorMng singleton = null;

    [Header("Childs")]
    [SerializeField] private GameObject[] buttons;
    [SerializeField] private GameObject[] panels;

    [Header("Colors")]
    [SerializeField] private Color selectedColor;
    [SerializeField] private Color defaultColor;

    public void Init()
    {
        singleton = this;
    }

    public void Select(int id)
    {
        // panels must have at least as many entries as buttons. An id outside the range hides
        // every panel.
        int len = buttons.Length;
        for (int i = 0; i < len; i++)
        {
            if (i == id)
            {
                panels[i].SetActive(true);
                buttons[i].GetComponent<Image>().color = selectedColor;
            }
            else
            {
                panels[i].SetActive(false);
                buttons[i].GetComponent<Image>().color = defaultColor;
            }
        }
    }
}
