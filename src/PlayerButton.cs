/*
 * One entry in the list of hosted servers; pressing it asks, through NetMng.singleton, to join the
 * host whose name SetName stored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayerButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] Text text;
    string hostname;

    public void OnPointerDown(PointerEventData eventData)
    {
        NetMng.singleton.JoinTo(hostname);
    }

    public void SetName(string s)
    {
        hostname = s;
        text.text = s;
    }
}
