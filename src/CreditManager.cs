/*
 * Scrolls the credits panel upward and returns to the main scene when a timer runs out or Escape
 * is pressed. Holding any key triples both the scroll rate and the timer rate.
 */
using UnityEngine;

public class CreditManager : baseui
{
    bool creditOn = false;
    [SerializeField]
    private float delay = 0;
    [SerializeField]
    private float speed;
    [SerializeField]
    private float mutipleSpeed;
    [SerializeField]
    private float maxTime;
    [SerializeField]
    private RectTransform creditPeople;

    protected override void Start()
    {
        base.Start();

        SingletonObj<SoundSystem>.instence.PlayBGMSound("bgm7");

        maxTime = 40;
        // speed is derived from a 40-second span (8500 / 40 = 212.5 units per second), but the
        // timer limit then becomes 32, so the scene ends after about 6800 units at normal speed.
        speed = 8500 / maxTime;
        mutipleSpeed = 1;

        maxTime = 32;
    }

    private void Update()
    {
        creditPeople.anchoredPosition += Vector2.up * Time.deltaTime * speed * mutipleSpeed;

        delay += Time.deltaTime * mutipleSpeed;

        if (delay > maxTime || Input.GetKeyDown(KeyCode.Escape))
        {
            SingletonObj<SceneSystem>.instence.SetSceneName("MainScene");
        }
        if(Input.anyKey)
        {
            mutipleSpeed = 3;
        }
        else
        {
            mutipleSpeed = 1;
        }
    }
}
