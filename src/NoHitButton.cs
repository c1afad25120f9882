/*
 * Pass button: while it is active, a pointer press calls TurnMng.Hit with null, which ends the
 * turn without using a card; Init must supply the TurnMng first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NoHitButton : MonoBehaviour, IPointerDownHandler
{
    TurnMng turnMng;
    bool isActive;

    public void Init(TurnMng turn)
    {
        turnMng = turn;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(isActive)turnMng.Hit(null);
    }

    public void Activate(bool b)
    {
        isActive = b;
        if (isActive) gameObject.SetActive(true);
        else gameObject.SetActive(false);
    }
}
