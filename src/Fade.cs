/*
 * Drives a full-screen Image's alpha so it fades out once waitTime has passed, then toggles the
 * fade direction for the next run. Update advances the fade, ChangeFade flips direction at either
 * end, and SetOn/InitFade restart it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour {
    public float fadeTime;
    float start;
    float end;
    float time;

    Image fadeImage;
    Color currentColor;
    Color fadeColor;

    bool on;

    public float waitTime;
    float delay;

    void Awake() {
        fadeImage = GetComponent<Image>();
        start = 1.0f;
        end = 0.0f;
        time = 0.0f;
        currentColor = fadeImage.color;
        fadeColor = currentColor;
        // Alpha starts strictly between 0 and 1 so that Update takes the interpolating branch;
        // exactly 0 or 1 means a fade has finished.
        fadeColor.a = 0.99f;
        on = true;
    }


    void Update() {
        if (on) {
            delay += Time.deltaTime;
            if (delay > waitTime) {
                if (fadeColor.a > 0 && fadeColor.a < 1) {
                    // With fadeTime 2, time grows by 0.5 per second, so alpha goes 1 → 0.5 → 0
                    // over two seconds; Lerp clamps time at 1, which makes alpha land on exactly 0
                    // or 1.
                    time += Time.deltaTime / fadeTime;
                    fadeColor.a = Mathf.Lerp(start, end, time);
                    fadeImage.color = fadeColor;
                }
                else if (fadeColor.a == 0 || fadeColor.a == 1) {
                    delay = 0;
                    ChangeFade();
                    on = false;
                }
            }
        }
    }

    public void ChangeFade() {
        // After a fade-out, it primes a fade-in from 0.01 and hides the object; after a fade-in,
        // it primes the next fade-out from 0.99.
        if (fadeColor.a == 0) {
            start = 0.0f;
            end = 1.0f;
            time = 0.0f;
            fadeColor.a = 0.01f;
            gameObject.SetActive(false);
        }
        else if(fadeColor.a == 1) {
            start = 1.0f;
            end = 0.0f;
            time = 0.0f;
            fadeColor.a = 0.99f;
        }
    }

    public void InitFade() {
        start = 1.0f;
        end = 0.0f;
        time = 0.0f;
        fadeColor.a = 0.99f;
        on = true;
    }

    public bool GetOn() { return on; }
    public void SetOn(bool _on) {
        gameObject.SetActive(_on);
        on = true;
    }
}
