/*
 * Animates one floating score label. It fades in while rising slightly, holds for about a second
 * and then flies to tagetPosition. Only then does it add its points to InGameData.itemScore and
 * return itself to EndlessPool by clearing use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndlessScore : MonoBehaviour
{
    [SerializeField]
    private Text text;

    public Vector3 tagetPosition;
    public bool use;
    private int score;

    public void SetScore(Vector3 pt, int value)
    {
        transform.position = pt;
        score = value;
        text.text = "+ " + value.ToString() + " p";
        gameObject.SetActive(true);
        StartCoroutine(EffectScore());
    }

    IEnumerator EffectScore()
    {
        // This equals 25 × score / (400 + score) + 15, so 100 points give size 20, 400 points give
        // 27, and larger scores approach 40.
        text.fontSize = (int)(25f / ((400f + score) / score) + 15); //Size

        Color c; 
        ColorUtility.TryParseHtmlString("#ffd400", out c);
        float delay = 0;

        //Effect process
        Vector3 currentPosition = transform.position;
        Vector3 movePosition = currentPosition + Vector3.up * 0.1f;
        text.color = Color.clear;

        while (delay <= 0.2f) //fade
        {
            delay += Time.deltaTime;
            // The elapsed seconds over the 0.2 s fade, so the colour and the rise reach their end.
            text.color = Color.Lerp(Color.clear, c, delay / 0.2f);
            transform.position = Vector3.Slerp(currentPosition, movePosition, delay / 0.2f);
            yield return null;
        }

        delay = 0;
        text.color = c;
        currentPosition = transform.position;

        while (delay <= 1f) //wait
        {
            delay += Time.deltaTime;
            yield return null;
        }
        delay = 0f;

        // Here the elapsed time itself is the Slerp fraction, so the label reaches the target as
        // delay reaches 1 second.
        while (delay <= 1f) //slerp
        {
            delay += Time.deltaTime;
            transform.position = Vector3.Slerp(currentPosition, tagetPosition, delay);
            yield return null;
        }
        delay = 0;

        SingletonObj<InGameData>.instence.itemScore += score;
        use = false;
        gameObject.SetActive(false);
    }
}
