/*
 * Forwards a pointer press to HomeSelectorMng.Select, passing this button's serialized id.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] HomeSelectorMng mng;
    [SerializeField] int id;

    public void OnPointerDown(PointerEventData eventData)
    {
        mng.Select(id);
    }
}
