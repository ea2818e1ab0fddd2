/*
 * Picks at most one random weather filter (snow or rain) on the main camera, and lets callers
 * toggle it or swap it for a blizzard filter. currentEffectNum indexes cameraFilter and is -1 when
 * no weather is active, and each toggle checks it before indexing. Awake builds the two-entry
 * filter array, disables both filters and rolls an effect. It adds the blizzard component only in
 * the two gameplay scenes.
 */
using UnityEngine;

public class CameraEffect : SingletonObj<CameraEffect>
{
    public GameObject mainCamera;

    [SerializeField]
    private CameraFilter[] cameraFilter;

    private CameraFilterPack_Blizzard blizzardEffect;

    private int randNum;
    private int currentEffectNum;

    private void Awake()
    {
        currentEffectNum = -1;
        // The serialized array is replaced here, and both components are fetched from mainCamera,
        // which must already carry them.
        cameraFilter = new CameraFilter[2];
        cameraFilter[0] = mainCamera.GetComponent<CameraFilterPack_3D_Snow>();
        cameraFilter[1] = mainCamera.GetComponent<CameraFilterPack_Atmosphere_Rain_Pro_3D>();
        cameraFilter[0].enabled = false;
        cameraFilter[1].enabled = false;

        RandCameraEffect();

        if (Singleton<GameData>.instence.sceneName == "InGameScene" || Singleton<GameData>.instence.sceneName == "EndlessScene")
        {
            blizzardEffect = mainCamera.AddComponent<CameraFilterPack_Blizzard>();
            blizzardEffect.enabled = false;
        }
    }

    public void SetBlizzadrdEffect(bool on)
    {
        // Turning on acts only when the blizzard is not already enabled, and it hides the weather
        // filter so the two do not overlap. Turning off calls SetOn(false) and restores the
        // weather filter, without changing the blizzard component's enabled flag.
        if(on && !blizzardEffect.enabled)
        {
            if (currentEffectNum != -1)
            {
                cameraFilter[currentEffectNum].enabled = false;
            }
            blizzardEffect.SetOn(true);
            blizzardEffect.enabled = true;
        }
        else if(!on)
        {
            blizzardEffect.SetOn(false);
            if (currentEffectNum != -1)
            {
                cameraFilter[currentEffectNum].enabled = true;
            }
        }
    }

    /// <summary>
    /// Does nothing when the last roll chose no weather.
    /// </summary>
    public void SetCameraEffect(bool on)
    {
        if (currentEffectNum != -1)
        {
            cameraFilter[currentEffectNum].enabled = on;
        }
    }

    public void AllCameraEffectOff()
    {
        blizzardEffect.SetOn(false);
        if (currentEffectNum != -1)
        {
            cameraFilter[currentEffectNum].enabled = false;
        }
    }

    public void RandCameraEffect()
    {
        // Fades out the previous effect before the reroll overwrites currentEffectNum.
        if(currentEffectNum != -1)
        {
            cameraFilter[currentEffectNum].FadeEffect(false);
        }
        // Roll 1 to 100: 1 to 5 (5%) picks snow, 6 to 10 (5%) picks rain, and 11 to 100 leaves no
        // weather; e.g. 7 selects index 1.
        randNum = Random.Range(1, 101);

        if (randNum <= 5) //snow
        {
            currentEffectNum = 0;
        }
        else if (randNum <= 10) //rain
        {
            currentEffectNum = 1;
        }
        else
        {
            currentEffectNum = -1;
        }

        if (currentEffectNum != -1)
        {
            cameraFilter[currentEffectNum].FadeEffect(true);
        }
    }
}
