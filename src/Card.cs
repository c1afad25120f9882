using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class Card : MonoBehaviour, IPointerDownHandler
{
    [Header("Card Stats")]
    [SerializeField] public Sprite cardImg;
    [SerializeField] bool interactable = false;

    // color 0 ~ 2 : food -> weapon -> info

    public int genre;
    [SerializeField] int minCards;
    [SerializeField] int maxCards;

    Image img;
    TurnMng turnMng;

    public bool Accept(ChipData[,] data)
    {
        return NumCheck(data) && CustomCheck(data);
    }

    public void GoTo(Vector3 dst)
    {
        transform.position = dst;
    }

    public void MoveTo()
    {

    }

    public void Display(bool b)
    {
        gameObject.SetActive(b);
    }

    public virtual void Init(TurnMng turn)
    {
        interactable = false;
        img = GetComponent<Image>();
        turnMng = turn;
    }

    public void SetInteractable(bool b)
    {
        interactable = b;
    }

    public void SetColor(Color c)
    {
        img.color = c;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!interactable) return;
        turnMng.Hit(this);
    }

    //이 카드의 효과(상대방 것) 이 카드를 낼 수 있는 조건
    // 이 조건의 역  C 에 대해 T -> F (C is true)
    // 이 조건의 역대우 C -> !T      (C is true)
    // 거짓 -> 참 
    public virtual bool CustomCheck(ChipData[,] boardData)
    {
        return true;
    }

    bool NumCheck(ChipData[,] boardData)
    {
        return minCards <= GetNum(genre, boardData);
    }

    // 칩을 포함하는지 검사
    public bool Includes(int id, ChipData[,] boardData)
    {
        foreach (ChipData cd in boardData)
        {
            if (cd == null) continue;
            if (cd.chipID == id)
            {
                return true;
            }
        }
        return false;
    }

    public int GetRawScore(ChipData[,] boardData)
    {
        int score = 0;
        int n = GetNum(genre, boardData);
        for (int i = n - 1; i >= n - maxCards; i--)
        {
            if (i >= 0 && boardData[genre, i] != null)
            {
                score += boardData[genre, i].chipScore;
            }
        }
        return score;
    }

    public int GetFood(ChipData[,] boardData)
    {
        return GetNum(0, boardData); //column = 0 ( food )
    }

    public int GetWeapon(ChipData[,] boardData)
    {
        return GetNum(1, boardData); //column = 1 ( weapon )
    }

    public int GetInfo(ChipData[,] boardData)
    {
        return GetNum(2, boardData); //column = 2 ( info )
    }

    // genre  : 열
    // return : 전체 채워지지 않은 곳이 아니라, 그 열의 빈 칸의 첫 줄
    private int GetNum(int j, ChipData[,] boardData)
    {
        for (int i = 0; i < 7; i++)
        {
            if (boardData[j, i] == null)
            {
                return i;
            }
        }
        return 7;
    }
}
