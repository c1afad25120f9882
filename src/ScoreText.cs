/*
 * Animates a score label. SetValue puts the difference on plusText and starts a fade in and out.
 * When the fade finishes, FixedUpdate counts the label from the old value to the new one over
 * changeSpeed seconds and then runs the optional callback once.
 */
using System;
using UnityEngine;
using TMPro;

public class ScoreText : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI text;
    [SerializeField] TextMeshProUGUI plusText;
    [SerializeField] SyriNor.FadeUI fade;
    [SerializeField] int currentValue;
    [SerializeField] int prevValue;

    //점수가 변하는 시간을 담당하는 변수
    [SerializeField] float changeTime;
    [SerializeField] float changeSpeed;

    bool canAnimate;
    
    Action onDone;

    public void Init()
    {
        text.text = "0";
        currentValue = 0;
        prevValue = 0;
        canAnimate = false;
    }

    private void FixedUpdate()
    {
        if (!canAnimate) return;
        changeTime += Time.deltaTime;
        // Example: going from 100 to 200 with changeSpeed 1, the label shows 150 at changeTime
        // 0.5.
        int val = (int)Mathf.Lerp(prevValue, currentValue, changeTime / changeSpeed);

        if (changeTime > changeSpeed)
        {
            changeTime = changeSpeed;
            canAnimate = false;

            if(onDone != null)
            {
                onDone();
                onDone = null;
            }

            val = currentValue;
        }

        text.text = val.ToString();
    }

    public void SetValue(int v)
    {
        string s = "+";
        // A lower value drops the plus sign, and the negative difference supplies the minus; for
        // example, 300 to 250 shows "-50".
        if(currentValue > v)
        {
            s = "";
        }

        prevValue = currentValue;
        currentValue = v;
        changeTime = 0;
        plusText.text = s+(currentValue-prevValue).ToString();
        fade.FadeInOut(Fire);
    }

    public void SetValue(int v, Action act)
    {
        onDone = act;
        SetValue(v);
    }

    void Fire()
    {
        canAnimate = true;
    }
}
