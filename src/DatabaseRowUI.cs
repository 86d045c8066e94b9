/*
 * Drives one row of a 3D database menu. Each frame Update sets colors and lights from the
 * encrypted flag and shows either a scrambled string or the first part of originalString, sized by
 * allowedLength, which IncreaseLetterSize grows over time. The selection methods play animations
 * and ramp lights, and the fade methods pulse maxText, which is kept just right of the title.
 * Letter growth and fades run as coroutines on UIDatabase.main.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using LanvoLix;
using IEnumerator = System.Collections.IEnumerator;

public class DatabaseRowUI : MonoBehaviour
{
    public int id;
    public Light generalLight;
    public TextMeshPro arrow;
    public Light arrowLight;
    public TextMeshPro titleText;
    private Animator arrowAnimator;
    private Animator titleTextAnimator;
    public TextMeshPro maxText;
    public bool isFading;
    public string originalString;

    public bool encrypted;
    private float lastEncryptionTime;
    public float encryptFreq = 0.01f;   //How many seconds between each word change
    public int allowedLength = 1;       //Needed for word to grow from left to right

    /// <summary>
    /// Pool the scramble draws from; each non-space character of the shown title is replaced by a
    /// random one of these.
    /// </summary>
    private string randS = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ$#![]";

    public float xOffset = 4;
    public float weirdXScale = 1;

    public Color normalColor;
    public Color originalColor;
    public Color originalArrowColor;
    public Color statColor;


    private Coroutine letterSizeRoutine;
    private Coroutine fadeIn, fadeOut;
	
    void Awake()
    {
        arrowAnimator = arrow.GetComponent<Animator>();
        titleTextAnimator = titleText.GetComponent<Animator>();
    }

    private void Update()
    {
        CalculateMaxTextPosition();

        // These are reapplied every frame, so the encrypted flag decides both colors and whether
        // the general light is on; the arrow light is on only while the arrow shows as well.
        titleText.color = encrypted ? UIDatabase.main.encryptedColor : originalColor;
        arrow.color = encrypted ? UIDatabase.main.encryptedArrowColor : originalArrowColor;
        arrowLight.enabled = !encrypted && arrow.enabled;
        generalLight.enabled = !encrypted;

        if (encrypted)
        {
            Encrypt();
        }
        else
        {
            //Unencrypted text

            if (allowedLength == originalString.Length)
            {
                titleText.text = originalString;
            }
            else if (allowedLength - 1 >= 0 && originalString.Length > allowedLength - 1)
            {
                // Shows all but the last allowed character: with originalString "SPEED" and
                // allowedLength 3 the title reads "SP". At allowedLength 0 neither branch applies
                // and the previous text stays.
                titleText.text = originalString.Remove(allowedLength - 1);
            }
        }
    }

    public void IncreaseLetterSize(float _duration)
    {
        // A second call restarts growth from one character rather than running two routines that
        // both write allowedLength; the routine lives on UIDatabase.main, so it keeps running
        // while this row is inactive.
        if (letterSizeRoutine != null)
        {
            UIDatabase.main.StopCoroutine(letterSizeRoutine);
        }

        letterSizeRoutine = UIDatabase.main.StartCoroutine(IIncreaseLetterSize(_duration));
    }

    IEnumerator IIncreaseLetterSize(float _duration)
    {
       int maxLength = originalString.Length;
        float t = 0;
        while (t < _duration)
        {
            // The cast truncates: with 10 characters over 1 second, t = 0.5 gives Lerp(1, 10, 0.5)
            // = 5.5, so 5; the full length is set only after the loop.
            allowedLength = (int)Mathf.Lerp(1, maxLength, t / _duration);
            t += Time.deltaTime;
            yield return null;
        }
        allowedLength = maxLength;
    }

    public void Encrypt()
    {
        // Throttles rescrambling to at most once per encryptFreq seconds, and never more than once
        // per frame, since Update drives it.
        if (lastEncryptionTime + encryptFreq <= Time.time)
        {
            titleText.text = GetEncryptedString(originalString);
            lastEncryptionTime = Time.time;
        }
    }

    public string GetEncryptedString(string _original)
    {
        string _newString = "";
        // The result has allowedLength characters, so the scramble grows with the letter
        // animation; allowedLength above the string's length makes the indexing throw.
        for (int i = 0; i < allowedLength; i++)
        {
            if (_original[i] != ' ')        //This to prevent spaces from changing to characters
            {
                //Each new character is added to the created string
                int rand = Random.Range(0, randS.Length);
                _newString += randS[rand].ToString();
            }
            else 
            {
                _newString += " "; 
            }
        }
        return _newString;
    }
    
    /// <summary>
    /// Called on mouse click. Should only be called on the currently selected database row UI.
    /// </summary>
    public void OnClick()
    {
        // The database handles the click by id; only a Stats database on its first page also plays
        // the stat selection animation here.
        UIDatabase.main.OnClick(id);
        
        if (UIDatabase.main.dbType == DatabaseType.Stats)
        {
            if (UIDatabase.main.curPage == 0)
            {
                Debug.Log("Clicked me ");
                titleTextAnimator.Play("Stat_Select");
            }
        }
    }
    
    public void OnDeselect()
    {
        // With the arrow disabled, Update keeps the arrow light off too, since it lights it only
        // while the arrow is enabled.
        arrowLight.enabled = false;
        arrow.enabled = false;
        arrowAnimator.Play("Settings_Arrow_Out");
        if (titleTextAnimator != null)
        {
            titleTextAnimator = titleText.GetComponent<Animator>();
        }
        titleTextAnimator.Play("Setting_Deselect");
        

        StartCoroutine(IChangeLightIntensityOverTime(generalLight, 0.2f, 0.4f, 0.1f));
    }

    public void OnSelect(bool _playSound = true)
    {
        arrow.enabled = true;
         arrowLight.enabled = true;
        arrow.color = new Color(arrow.color.r, arrow.color.g, arrow.color.b, 1);
        // Arrow light ramps from 2.6 to 4.5 and the general light from 0.6 to 0.4, each over 0.2
        // seconds; these routines run on this row, not on UIDatabase.main.
        StartCoroutine(IChangeLightIntensityOverTime(arrowLight, 0.2f, 2.6f, 4.5f));
        
        if (arrowAnimator != null &&  arrowAnimator.enabled)
        {
            arrowAnimator.Play("Settings_Arrow_In");
        }
        
        titleTextAnimator.enabled = true;
        titleTextAnimator.Play("Setting_Select");
       
        generalLight.enabled = true;
        StartCoroutine(IChangeLightIntensityOverTime(generalLight, 0.2f, 0.6f, 0.4f));
        
        if (_playSound)
        {
            SoundManager.main.PlayOneShot("Settings_Switch", 0.99f, 1.02f);
        }
    }

    public void PlaySelectAnimation()
    {
        titleTextAnimator.Play("Setting_Select");
    }


    /// <summary>
    /// Intensity is _a plus the eased fraction of the span: going from 0.4 to 0.1 with a curve
    /// value of 0.5 gives 0.25. Each step first waits for the end of the frame.
    /// </summary>
    public IEnumerator IChangeLightIntensityOverTime(Light _light, float _duration, float _a, float _b)
    {
        float t = 0;
        AnimationCurve ac = UIDatabase.main.easeInCubic;
        while (t < _duration)
        {
            yield return new WaitForEndOfFrame();

            t += Time.deltaTime;

            _light.intensity = _a + ac.Evaluate(t / _duration) * (_b - _a);
        }
    }

    public void CalculateMaxTextPosition()
    {
        // textBounds is local to the text, so its centre is scaled by the row's x lossy scale to
        // get a world offset; this point is the title's centre, and half the scaled width plus
        // xOffset reaches past its right edge.
        Vector3 _leftEdge = titleText.transform.position + titleText.textBounds.center * transform.lossyScale.x; 
        
        //Right edge
        Vector3 _pos = _leftEdge + Vector3.right * titleText.textBounds.size.x / 2 * transform.lossyScale.x + xOffset * Vector3.right;
        maxText.transform.position = _pos;
    }
    
    private void OnDrawGizmos()
    {
        //Title text
        Vector3 _pos2 = titleText.transform.position + titleText.textBounds.center * transform.lossyScale.x;
        Gizmos.DrawWireCube(_pos2, titleText.textBounds.size * transform.lossyScale.x);
        Gizmos.DrawSphere(_pos2, 0.1f);
    }



    //FADING
    public void StartFade()
    {
        StopFade();
        maxText.color = UIDatabase.main.incompleteColor;
        fadeIn = UIDatabase.main.StartCoroutine(IFadeIn());
    }

    public void SetMax()
    {
        maxText.text = "[Max]";
        // Maxed and stat rows get a steady color, so the pulse must stop before the color is set.
        StopFade();
        maxText.color = UIDatabase.main.maxedColor;
    }

    public void SetStatColor()
    {
        StopFade();
        maxText.color = statColor;
    }

    public void StopFade()
    {
        isFading = false;
        if (fadeIn != null)
        {
            UIDatabase.main.StopCoroutine(fadeIn);
        }
        if (fadeOut != null)
        {
            UIDatabase.main.StopCoroutine(fadeOut);
        }
    }

    /// <summary>
    /// One pulse: alpha rises from minAlpha to maxAlpha along (t/dur)^3 over fadeInDur, so with 0.2
    /// and 1 at halfway it is 0.2 + 0.125 × 0.8 = 0.3, then falls along (1 − t/dur)^3 over
    /// fadeOutDur.
    /// </summary>
    IEnumerator IFadeIn()
    {
        isFading = true;
        Color _c = maxText.color;
        float t = 0;
        float dur = UIDatabase.main.fadeInDur;
        while (t < dur)
        {
            t += Time.deltaTime;
            _c.a = Mathf.Lerp(UIDatabase.main.minAlpha, UIDatabase.main.maxAlpha, Mathf.Pow(t / dur, 3));
            maxText.color = _c;
            yield return null;
        }

        _c.a = Mathf.Lerp(UIDatabase.main.minAlpha, UIDatabase.main.maxAlpha, 1);
        
        t = 0;
        dur = UIDatabase.main.fadeOutDur;
        while (t < dur)
        {
            t += Time.deltaTime;
            _c.a = Mathf.Lerp(UIDatabase.main.minAlpha, UIDatabase.main.maxAlpha, Mathf.Pow(1 - (t / dur), 3));
            maxText.color = _c;
            yield return null;
        }

        _c.a = Mathf.Lerp(UIDatabase.main.minAlpha, UIDatabase.main.maxAlpha, Mathf.Pow(1 - (t / dur), 3));
        // Starts the next pulse and stores its handle in fadeIn, so StopFade stops whichever cycle
        // is currently running.
        fadeIn = UIDatabase.main.StartCoroutine(IFadeIn());
    }
}
