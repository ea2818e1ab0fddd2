/*
 * Runs a one-time in-game tutorial as a step counter driven from Update. While it runs, the main
 * game, enemy creation and rescues are paused and the achievement panel is hidden. Each step shows
 * a text and a key animation and waits until the player has held the requested input for about one
 * second. It then hides the prompt and waits three seconds before the next step. After the last
 * step it sets tutorial_PlayCheck[1], saves it, resumes play and deactivates itself.
 */
using UnityEngine;

public class Tutorial : baseui
{
    public GameObject tutorialKeyImage;
    public GameObject tutorialBg;
    Animator _animator;
    public RescueManager rescueManager;
    public InGameUI gameUI;
    int count;
    public JoyStick joyStick;
    float delay;
    float waitDelay;
    bool nextCheck;
    public CreateEnemy createEnemy;
    void Awake()
    {
        // Cached in Awake because NextTutorial plays states on it from the first Update.
        _animator = tutorialKeyImage.GetComponent<Animator>();
    }
    protected override void Start()
    {
        base.Start();
        // If the tutorial is already finished, the object turns off before anything is paused.
        if(SingletonObj<UserData>.instence.tutorial_PlayCheck[1])
        {
            gameObject.SetActive(false);
            return;
        }
        // Both timers start at their thresholds and nextCheck starts true, so the first Update
        // runs step 1 at once.
        delay = 1f;
        waitDelay = 3f;
        nextCheck = true;
        SingletonObj<MainGameManager>.instence.playGame = false;
        createEnemy.playGame = false;
        rescueManager.playGame = false;
        gameUI.InGameAchievement.SetActive(false);
    }

    protected override void Update()
    {
        base.Update();
        // delay counts held input within a step, and waitDelay counts the pause since the prompt
        // was hidden; both must reach their limits before moving on.
        if(waitDelay >=3f && delay >= 1f)
        {
            if(nextCheck)
            {
                NextTutorial(count);
                // waitDelay is not reset here, so a step ends as soon as its input has been held
                // for one second.
                delay = 0f;
            }
            else
            {
                SetTutoImages(false);
                nextCheck = true;
                waitDelay = 0f;
            }
        }
        if(!nextCheck)
        {
            TutorialPlay();
        }
        waitDelay += Time.deltaTime;
    }

    void NextTutorial(int textCount)
    {
        count++;
        nextCheck = false;

        // Step 4 also spawns a rescue army and shows images[0].
        if (count == 4)
        {
            rescueManager.CreateRescueArmy(5f);
            images[0].gameObject.SetActive(true);
        }

        if(count <5)
        {
            // textCount is the count before the increment, so step 1 reads tutorialWord[12], step
            // 2 reads 13, and so on.
            texts[0].text = Singleton<GlobalData>.instence.tutorialWord[textCount+12].Replace("\\n", "\n");
            SetTutoImages(true);
            _animator.Play(count.ToString());
            
        }
        else if(count > 5)
        {
            SingletonObj<UserData>.instence.tutorial_PlayCheck[1] = true;
            BaseSave.SaveBinary("tutorial", SingletonObj<UserData>.instence.tutorial_PlayCheck);
            SingletonObj<MainGameManager>.instence.playGame = true;
            createEnemy.playGame = true;
            rescueManager.playGame = true;
            SetTutoImages(false);
            gameUI.InGameAchievement.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    void SetTutoImages(bool on)
    {
        tutorialBg.SetActive(on);
        tutorialKeyImage.SetActive(on);
    }

    void TutorialPlay()
    {
        switch (count)
        {
            //이동
            case 1:
                if(Input.GetKey(KeyCode.A)||Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("Joy LStick_H") < 0)
                {
                    delay += Time.deltaTime;
                }
                break;
            case 2:
                if(Input.GetKey(KeyCode.D)||Input.GetKey(KeyCode.RightArrow) || Input.GetAxis("Joy LStick_H") > 0 )
                {
                    delay += Time.deltaTime;
                }
                break;
            case 3:
                // At step 3, any jump or dash key counts as progress, and so does a fully pressed
                // trigger.
                if(Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.LeftShift) 
                        || Input.GetAxis("Joy RT") == 1 || Input.GetAxis("Joy LT") == 1 ||
                        Input.GetKey(joyStick.A) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
                {
                    delay += Time.deltaTime;
                }
                break;
            case 4:
                if(Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.LeftShift) 
                        || Input.GetKey(KeyCode.D)||Input.GetKey(KeyCode.RightArrow) 
                        || Input.GetKey(KeyCode.A)||Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("Joy LStick_H") != 0 
                        || Input.GetKey(joyStick.A) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
                {
                    delay += Time.deltaTime;
                }
                break;
            case 5:
                delay += Time.deltaTime;
                break;
        }
    }
}
