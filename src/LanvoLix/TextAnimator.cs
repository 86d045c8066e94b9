/*
 * Types out a Text component's string one character at a time. Awake stores the component's
 * current text in textString and blanks the display. StartAnimation, called directly or from
 * OnEnable when triggerOnStart is set, runs IAnimateText, which reveals textString letter by
 * letter and then fires onAnimationComplete. Setting textString before StartAnimation animates a
 * different string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace LanvoLix
{
    public class TextAnimator : MonoBehaviour
    {
        public bool triggerOnStart;
        public float letterInterval;
        public float fullDuration;
        public UnityEvent onAnimationComplete;
        Text text;
        public string textString;
        public InputField inputField;
        void OnEnable()
        {
            if(triggerOnStart)
            StartAnimation();
        }
        void Awake()
        {
            text = GetComponent<Text>();
            textString = text.text;
            text.text = "";
        }
        public void StartAnimation()
        {
            StartCoroutine(IAnimateText());
        }
        public IEnumerator IAnimateText()
        {
            string tempStr = textString;
            int maxLength = tempStr.Length;
            string firstText = "";
            text.text = firstText;
            // A zero letterInterval is derived once from fullDuration and then kept: fullDuration
            // 2 with a 10-character string gives 0.2 seconds per letter, for this run and later
            // ones.
            if(letterInterval == 0)
            letterInterval = fullDuration / tempStr.Length;
            while(firstText.Length != maxLength)
            {
                yield return new WaitForSeconds(letterInterval);
                firstText += tempStr.ToCharArray()[0].ToString();
                text.text = firstText;
                tempStr = tempStr.Remove(0,1);
            }
            if(onAnimationComplete != null)
            onAnimationComplete.Invoke();
        }


    }
}
