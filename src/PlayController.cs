/*
 * Moves the player sideways from input, keeps a lagging chain of points behind it, runs a dash
 * gauge, and opens or closes the option popup. Update first moves the player and its trail, then
 * reads triggers and keys to switch the booster. boosterOn 1 drains the gauge, 2 refills it and 0
 * is idle. Starting or stopping a boost passes InGameData a booster value of 6 or 2 and turns
 * every character's dust effect on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayController : MonoBehaviour
{
    public float moveSpeed;

    public CharacterManager characterManager;

    /// <summary>
    /// centerLine[0] follows the player exactly, and each later point eases toward the one before
    /// it, which gives a delayed trail.
    /// </summary>
    public Vector3[] centerLine;
    public float lintMoveSpeed = 7f;

    public Image busterGauge;
    private float maxDashGauge;
    private float currentDashGauge;
    private float delay;
    private float gaugePercent;

    private int boosterOn;
    private bool joyRtOn;

    private float rt;
    private float lt;


    private bool escCheck;

    private float h;

    public Vector3 dir;

    public JoyStick joyStick;

    private float sideSpeed;

    Vector3 p;
    private void Start()
    {
        // Filling all four points with the start position keeps the trail from easing in from the
        // origin.
        centerLine = new Vector3[4];
        for(int i = 0; i < 4; i++)
        {
            centerLine[i] = this.transform.position;
        }

        // The gauge size is 100 plus the training level times that training's add value;
        // gaugePercent sets the refill rate used in Update.
        maxDashGauge = 100 + Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv((int)TrainingName.DashGuage) * Singleton<DataManager>.instence.trainingData.trainingInfos[(int)TrainingName.DashGuage].TrainingAddValue;
        currentDashGauge = maxDashGauge;

        gaugePercent = maxDashGauge * 0.01f * 3f;
    }

    private void Update()
    {
        InputMove();

        rt = Input.GetAxis("Joy RT");
        lt = Input.GetAxis("Joy LT");

        // A trigger starts the boost only when one trigger is fully pressed and the other is
        // released. joyRtOn keeps a held trigger from restarting the boost each frame, and both
        // triggers must return to 0 to stop it.
        if(((rt == 1 && lt == 0) || lt == 1 && rt == 0) && !joyRtOn)
        {
            joyRtOn = true;
            boosterOn = 1;

            SingletonObj<InGameData>.instence.SetBooster(6);
            for (int i = 0; i < characterManager.playerZip.Count; i++)
            {
                characterManager.playerZip[i].SetDustEffect(true);
            }
        }
        if(rt == 0 && lt == 0 && joyRtOn)
        {
            joyRtOn = false;
            boosterOn = 2;
            SingletonObj<InGameData>.instence.SetBooster(2);
            delay = 0f;
            for (int i = 0; i < characterManager.playerZip.Count; i++)
            {
                characterManager.playerZip[i].SetDustEffect(false);
            }

        }

        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(joyStick.A) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            boosterOn = 1;
            SingletonObj<InGameData>.instence.SetBooster(6);
            for (int i = 0; i < characterManager.playerZip.Count; i++)
            {
                characterManager.playerZip[i].SetDustEffect(true);
            }
        }

        if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(joyStick.A) || Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W))
        {
            boosterOn = 2;
            SingletonObj<InGameData>.instence.SetBooster(2);
            delay = 0f;
            for (int i = 0; i < characterManager.playerZip.Count; i++)
            {
                characterManager.playerZip[i].SetDustEffect(false);
            }

        }

        if (boosterOn == 1)
        {
            if(currentDashGauge >= 0)
            {
                // Drains 100 per second, so a 100-point gauge empties in about a second; because
                // the check comes before the subtraction, the gauge can end slightly below zero.
                currentDashGauge -= Time.deltaTime * 10 * 10;
            }
            busterGauge.fillAmount = currentDashGauge / maxDashGauge;
            delay += Time.deltaTime;
            if(delay > 0.4f)
            {
                SingletonObj<SoundSystem>.instence.PlayEffectSound("step", this.transform);
                delay = 0f;
            }
            // An empty gauge stops the boost the same way releasing the button does.
            if (busterGauge.fillAmount <= 0)
            {
                boosterOn = 2;
                SingletonObj<InGameData>.instence.SetBooster(2);
                delay = 0;
                for (int i = 0; i < characterManager.playerZip.Count; i++)
                {
                    characterManager.playerZip[i].SetDustEffect(false);
                }
            }
        }
        else if (boosterOn == 2)
        {
            // Refills at maxDashGauge * 0.3 per second, so an empty gauge of any size refills in
            // about 3.3 s. Image.fillAmount is clamped to 1, so reaching or passing the maximum
            // ends the refill.
            currentDashGauge += Time.deltaTime * gaugePercent * 10;
            busterGauge.fillAmount = currentDashGauge / maxDashGauge;
            if (busterGauge.fillAmount == 1f)
            {
                boosterOn = 0;
            }
        }

        if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(joyStick.B))
        {
            OptionPopup controlPopUp = Singleton<GlobalData>.instence.FindObjectScript<OptionPopup>("OptionPopup");
            
            if (controlPopUp != null && !controlPopUp.over)
            {
                // escCheck alternates with each press between opening and closing the popup, and
                // changes only when the popup exists and is not over.
                escCheck = !escCheck;

                if (escCheck == true)
                {
                    controlPopUp.OpenOptionMenu();
                    return;
                }

                if (escCheck == false)
                {
                    controlPopUp.SetClosePopUp(0);
                    return;
                }
            }
        }
    }

    private void InputMove()
    {
        h = Input.GetAxisRaw("Horizontal");
      
        dir.Set(h, 0, 0);
        // Speed is (moveSpeed * (1 + side training level / 100) + sideSpeed) times InGameData's
        // sideSpeed. For example, moveSpeed 5, level 10, sideSpeed 0 and multiplier 1 give 5.5
        // units per second.
        this.transform.position += Time.deltaTime * dir * ((moveSpeed * (1 + Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv((int)TrainingName.SideMoveSpeed) * 0.01f)) + sideSpeed) * SingletonObj<InGameData>.instence.sideSpeed;

        centerLine[0] = this.transform.position;

        LineMove();
    }

    private void LineMove()
    {
        for(int i = 1; i < 4; i++)
        {
            // The lerp factor is deltaTime * lintMoveSpeed, which is about 0.12 per frame at 60
            // fps with the default of 7.
            centerLine[i] = Vector3.Lerp(centerLine[i], centerLine[i-1], Time.deltaTime * lintMoveSpeed);
        }
    }

    /// <summary>
    /// Adds the boost to the gauge size, refills the gauge, recomputes the refill rate, and sets
    /// the extra side speed used in InputMove.
    /// </summary>
    public void SetEndlessSpeed(float boost, float side)
    {
        maxDashGauge = boost + 100 + Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv((int)TrainingName.DashGuage) * Singleton<DataManager>.instence.trainingData.trainingInfos[(int)TrainingName.DashGuage].TrainingAddValue;
        currentDashGauge = maxDashGauge;
        gaugePercent = maxDashGauge * 0.01f * 3f;
        busterGauge.fillAmount = currentDashGauge / maxDashGauge;
        sideSpeed = side;
    }
    
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.CompareTag("Wall") && !this.transform.CompareTag("Attack"))
        {
            p = this.transform.position;
            // A wall at negative x holds the player 0.7 to its right, and any other wall holds it
            // 0.7 to its left; nothing is held while this object is tagged Attack.
            if(collision.transform.position.x < 0)
            {
                p.x = collision.transform.position.x + 0.7f;
                this.transform.position = p;
            }
            else
            {
                p.x = collision.transform.position.x - 0.7f;
                this.transform.position = p;
            }
        }
    }
}
