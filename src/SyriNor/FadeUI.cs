/*
 * Fades a CanvasGroup's alpha each frame at 1/fade_time per second. FadeInOut fades up, holds at
 * full alpha for show_time, fades out and then calls its callback. Otherwise the alpha simply
 * moves toward shown or hidden: FadeIn's callback runs on reaching full alpha, and reaching zero
 * deactivates the object. Start reads the initial alpha to decide whether the group begins shown.
 */
using System;
using UnityEngine;

namespace SyriNor
{
    public class FadeUI : MonoBehaviour
    {
        CanvasGroup cg;
        bool isShowing = false;
        bool isInOut = false;

        [SerializeField] float fade_time = 0.1f;
        [SerializeField] float show_time;
        float showing_time = 0;
        float currentAlpha;

        bool hasActionInQue;

        Action onFadeInOut;
        Action act;

        private void Start()
        {
            cg = GetComponent<CanvasGroup>();

            if(cg.alpha == 1)//Forcibly set for painless function of fading UIs.
            {
                isShowing = true;
            }
            else
            {
                isShowing = false;
            }
        }

        void Update()
        {
            if (isInOut)
            {
                // With fade_time 0.1, a full fade from 0 to 1 takes 0.1 seconds.
                if (isShowing) currentAlpha += Time.deltaTime / fade_time;
                else currentAlpha -= Time.deltaTime / fade_time;

                if (currentAlpha > 1)
                {
                    // The hold timer runs only while alpha is clamped at 1; once it drops below
                    // zero, SetShowing(false) starts the fade-out.
                    showing_time -= Time.deltaTime;
                    currentAlpha = 1;
                    //띄워져 있는 동안만 취급한다!
                    if (showing_time < 0) SetShowing(false);
                }
                if (currentAlpha < 0)
                {
                    currentAlpha = 0;
                    // Once in-out mode ends, the next frame takes the plain branch, which, with
                    // isShowing false, deactivates the object.
                    isInOut = false;

                    if (onFadeInOut != null) onFadeInOut();
                }
                
                cg.alpha = currentAlpha;
            }
            else
            {

                if (isShowing) currentAlpha += Time.deltaTime / fade_time;
                else currentAlpha -= Time.deltaTime / fade_time;

                if (currentAlpha > 1)//Not Fade in/out mode, act must called
                {
                    currentAlpha = 1;
                    // FadeIn's callback runs once, on the first frame the alpha is clamped at
                    // full.
                    if(hasActionInQue)
                    {
                        if(act!=null)act();
                    }
                    hasActionInQue = false;
                }

                if (currentAlpha < 0)
                {
                    currentAlpha = 0;
                    gameObject.SetActive(false);
                }

                cg.alpha = currentAlpha;
            }
        }

        public void SetFadeTime(float ft)
        {
            fade_time = ft;
        }

        public void SetShowing(bool isShown)
        {
            isShowing = isShown;
            if (isShown) gameObject.SetActive(true);
        }

        /// <summary>
        /// Skips the fade and sets the alpha and active state at once.
        /// </summary>
        public void SetDispleyed(bool isShown)
        {
            isShowing = isShown;
            if(isShown)
            {
                gameObject.SetActive(true);
                cg.alpha = 1;
                currentAlpha = 1;
            }
            else
            {
                gameObject.SetActive(false);
                cg.alpha = 0;
                currentAlpha = 0;
            }
        }

        public void FadeInOut(Action onDone = null)
        {
            isInOut = true;
            onFadeInOut = onDone;
            // The hold timer is reset on every call, so calling again restarts the full show
            // period.
            showing_time = show_time;
            SetShowing(true);
        }

        public void FadeIn(Action onDone = null)
        {
            gameObject.SetActive(true);
            if (onDone != null) hasActionInQue = true;
            act = onDone;
            SetShowing(true);
        }
    }
}
