using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// 내 덱의 칩 이미지
// 다른 사람 덱의 칩 이미지
public class CardButton : MonoBehaviour, IPointerDownHandler
{
    public GameObject _card;
    bool _isStaged = false;
    int _pos;

    public void Init(GameObject card, bool isStaged, int pos)
    {
        GetComponent<Image>().sprite = card.GetComponent<Image>().sprite;
        _isStaged = isStaged;
        _card = card;
        _pos = pos;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(!_isStaged)
        {
            //add to deck (CardDeck -> CardPanel)  
            DeckPanelMng.singleton.AddCard(_card);
        }
        else
        {
            //remove from deck(CardPanel -> CardDeck)
            Card c = _card.GetComponent<Card>();
            DeckPanelMng.singleton.RemoveCard(c.genre, _pos);
        }
    }

    public string GetName()
    {
        return _card.name;
    }
}
