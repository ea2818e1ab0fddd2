/*
 * Darkens the screen for a boss. After waitTime it fades an overlay and a camera colour filter in
 * over fadeTime and stops at full strength. On the next SetOn it waits again, fades both out and
 * then disables itself, which also turns the filter off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 보스 출몰 밤으로 변하게 해주는 효과 
/// </summary>
public class NightEffect : MonoBehaviour {

    public CameraFilterPack_Colors_Adjust_PreFilters preFilters;

    public float fadeTime;
    private float start;
    private float end;
    private float time;

    private Image fadeImage;
    private Color currentColor;
    private Color fadeColor;
    public Color nightColor;

    private bool on;

    public float waitTime;
    private float delay;

    private void OnEnable()
    {
        preFilters.enabled = true;
    }

    private void OnDisable()
    {
        if(preFilters != null)
            preFilters.enabled = false;
    }

    void Awake () 
    {
        fadeImage = GetComponent<Image>();
        start = 0f;
        end = 1f;
        time = 0f;
        currentColor = fadeImage.color;
        fadeColor = currentColor;
        // An alpha of 0.01 puts the fade inside the open range from 0 to 1 that Update works on,
        // so the first pass fades in.
        fadeColor.a = 0.01f;
        on = true;
	}
	
	void Update () 
    {
        if(on)
        {
            delay += Time.deltaTime;
            if(delay > waitTime)
            {
                if(fadeColor.a > 0 && fadeColor.a < 1)
                {
                    // Lerp clamps, so alpha lands exactly on 0 or 1 and hands over to ChangeFade.
                    // With fadeTime 2, after 1 second the filter gets 0.5 and the overlay alpha is
                    // 0.15.
                    time += Time.deltaTime / fadeTime;
                    fadeColor.a = Mathf.Lerp(start, end, time);
                    preFilters.FadeFX = fadeColor.a;
                    nightColor.a = fadeColor.a * 0.3f;
                    fadeImage.color = nightColor;
                }
                else if(fadeColor.a == 0 || fadeColor.a == 1)
                {
                    delay = 0;
                    ChangeFade();
                    on = false;
                }
            }
        }
    }

    public void ChangeFade()
    {
        if(fadeColor.a == 0)
        {
            start = 0f;
            end = 1f;
            time = 0f;
            fadeColor.a = 0.01f;
            gameObject.SetActive(false);
        }
        else if(fadeColor.a == 1)
        {
            start = 1f;
            end = 0f;
            time = 0f;
            // Starting at 0.99 with start 1 and end 0 sets up the fade out, which begins only
            // after the next SetOn and another waitTime.
            fadeColor.a = 0.99f;
        }
    }

    public bool GetOn()
    {
        return on;
    }

    public void SetOn(bool _on)
    {
        if(_on)
        {
            gameObject.SetActive(true);
        }
        on = true;
    }
}
