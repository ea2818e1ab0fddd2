/*
 * Shows each sprite in fadeImages in turn on this object's Image, fading it out and then fading
 * the next one in. Update calls whichever phase the callBack delegate holds. PlayFadeOut takes
 * alpha from fadeValue down to 0 over fadeTime, then loads the next sprite and hands control to
 * PlayFadeIn. PlayFadeIn raises alpha back to fadeValue and hands control back. After the last
 * sprite fades out, the GameObject is deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoNextFade : MonoBehaviour
{
    [SerializeField]
    private float fadeTime;
    [SerializeField]
    private Sprite[] fadeImages;

    private Image fadeImage;
    private Color fadeColor;
    private int fadeMaxCount;
    private int fadeCount;
    private float delay;
    private float fadeValue;

    /// <summary>
    /// Holds the current phase, PlayFadeOut or PlayFadeIn. Each phase replaces it with the other
    /// when it finishes.
    /// </summary>
    private CallBack.CallBackVoid callBack;

    private void Awake()
    {
        fadeImage = GetComponent<Image>();
        fadeMaxCount = fadeImages.Length;
        fadeColor = fadeImage.color;
        delay = 0.0f;
        // fadeCount starts at 0, so fadeImages must hold at least one sprite or this indexing
        // throws.
        fadeImage.sprite = fadeImages[fadeCount];
        fadeValue = 1.0f;
        callBack = this.PlayFadeOut;
    }

    // Update is called once per frame
    private void Update()
    {
        callBack();
    }

    private void PlayFadeOut()
    {
        if (delay <= fadeTime)
        {
            delay += Time.deltaTime;
            // Alpha falls linearly with elapsed time. For example, with fadeTime 2 and delay 0.5,
            // alpha = 1 - 0.25 = 0.75.
            fadeColor.a = (float)((1.0 * fadeValue) - (delay / fadeTime * fadeValue));
            fadeImage.color = fadeColor;
        }
        else
        {
            // Clamping delay to fadeTime makes this last frame land on alpha exactly 0 instead of
            // overshooting past the end.
            delay = fadeTime;
            fadeColor.a = (float)((1.0 * fadeValue) - (delay / fadeTime * fadeValue));
            fadeImage.color = fadeColor;

            fadeCount += 1;
            if (fadeCount < fadeMaxCount)
            {
                delay = 0.0f;
                fadeImage.sprite = fadeImages[fadeCount];
                // The new sprite starts from the alpha of 0 just set, so it appears only as
                // PlayFadeIn raises it.
                callBack = this.PlayFadeIn;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void PlayFadeIn()
    {
        if (delay <= fadeTime)
        {
            delay += Time.deltaTime;
            fadeColor.a = delay / fadeTime * fadeValue;
            fadeImage.color = fadeColor;
        }
        else
        {
            delay = fadeTime;
            fadeColor.a = delay / fadeTime * fadeValue;
            fadeImage.color = fadeColor;
            // Resetting delay here lets the next fade-out start again from full alpha.
            delay = 0.0f;
            callBack = this.PlayFadeOut;
        }
    }


}
