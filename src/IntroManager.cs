/*
 * Boots the game in the intro scene. Awake loads or seeds shared settings (language, control mode,
 * switchOn and resolution), and while GlobalData.initLoad is false it fills DataManager and
 * UIImageZip with the inspector-assigned animators and sprites. Start forces control mode 0 when
 * no joystick is connected and runs the DLC check. Update waits until the fade logo is inactive
 * and StartNext has set completeData, then records a leaderboard score and loads MainScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroManager : baseui
{
    [SerializeField]
    GameObject fadeLogo;

    [SerializeField]
    AnimatorOverrideController[] heroAnimators;

    [SerializeField]
    AnimatorOverrideController[] normalAnimators;

    [SerializeField]
    SpriteScriptableObject[] recourceSprites;

    bool completeData = false;

    private void Awake()
    {
        BaseSave.CheckFileList();

        Application.targetFrameRate = 60;

        // The system language picks a default; Chinese and ChineseSimplified both map to lng_cn,
        // and any unlisted language maps to lng_en.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                Singleton<GlobalData>.instence.ltype = GlobalData.LANGUAGETYPE.lng_cn;
                break;
            case SystemLanguage.English:
                Singleton<GlobalData>.instence.ltype = GlobalData.LANGUAGETYPE.lng_en;
                break;
            case SystemLanguage.Japanese:
                Singleton<GlobalData>.instence.ltype = GlobalData.LANGUAGETYPE.lng_jp;
                break;
            case SystemLanguage.Korean:
                Singleton<GlobalData>.instence.ltype = GlobalData.LANGUAGETYPE.lng_kr;
                break;
            case SystemLanguage.Chinese:
                Singleton<GlobalData>.instence.ltype = GlobalData.LANGUAGETYPE.lng_cn;
                break;
            case SystemLanguage.ChineseTraditional:
                Singleton<GlobalData>.instence.ltype = GlobalData.LANGUAGETYPE.lng_tc;
                break;
            default:
                Singleton<GlobalData>.instence.ltype = GlobalData.LANGUAGETYPE.lng_en;
                break;
        }

  
        // A saved Language overrides the detected one; on first run the detected value is saved so
        // that later runs reuse it.
        if (BaseSave.CommonFileExist("Language"))
        {
            Singleton<GlobalData>.instence.ltype = (GlobalData.LANGUAGETYPE)BaseSave.CommonLoadBinary<int>("Language");
        }
        else
        {
            
            BaseSave.CommonSaveBinary<int>("Language", (int)Singleton<GlobalData>.instence.ltype);
        }


        // ControlMode uses the same load-or-seed pattern, saving the GameData default the first
        // time.
        if (BaseSave.CommonFileExist("ControlMode"))
        {
            Singleton<GameData>.instence.controlMode = BaseSave.CommonLoadBinary<int>("ControlMode");
        }
        else
        {
            BaseSave.CommonSaveBinary<int>("ControlMode", Singleton<GameData>.instence.controlMode);
        }

        // switchOn defaults to true on first run and is saved; false passes 0.7 to SetResolution,
        // true passes 1.
        if (!BaseSave.CommonFileExist("switchOn"))
        {
            Singleton<GameData>.instence.switchOn = true;
            BaseSave.CommonSaveBinary<bool>("switchOn", Singleton<GameData>.instence.switchOn);
        }
        else
        {
            Singleton<GameData>.instence.switchOn = BaseSave.CommonLoadBinary<bool>("switchOn");
        }
        
        

        
        if (!Singleton<GameData>.instence.switchOn)
        {
            Singleton<GameData>.instence.SetResolution(0.7f);
        }
        else
        {
            Singleton<GameData>.instence.SetResolution(1);
        }
        

        if (!Singleton<GlobalData>.instence.initLoad)
        {
            Singleton<DataManager>.instence.animationZips[0] = new AnimationZip();
            // Animators come in groups of six per character; integer division drops leftovers,
            // e.g. 14 controllers -> 2 characters with the last 2 unused.
            int heroCount = heroAnimators.Length / 6;
            Singleton<DataManager>.instence.animationZips[1] = new AnimationZip();
            int normalCount = normalAnimators.Length / 6;

            for (int x = 0; x < heroCount; x++)
            {
                AnimationInfo _animationinfo = new AnimationInfo();
                for (int xx = 0; xx < 6; xx++)
                {
                    _animationinfo.animatorOverrideControllers[xx] = heroAnimators[x * 6 + xx];
                }
                Singleton<DataManager>.instence.animationZips[0].animatorOverrideControllers.Add(_animationinfo);

            }

            for (int x = 0; x < normalCount; x++)
            {
                AnimationInfo _animationinfo = new AnimationInfo();
                for (int xx = 0; xx < 6; xx++)
                {
                    _animationinfo.animatorOverrideControllers[xx] = normalAnimators[x * 6 + xx];
                }
                Singleton<DataManager>.instence.animationZips[1].animatorOverrideControllers.Add(_animationinfo);

            }

            // The recourceSprites order is fixed, 0 to 6; InnPopup reads itemWeapon, itemArmor,
            // unitIconZip, hero_IllustZip and questImage from here.
            Singleton<UIImageZip>.instence.hero_IllustZip = recourceSprites[0].sprites;
            Singleton<UIImageZip>.instence.npc_IllustZip = recourceSprites[1].sprites;
            Singleton<UIImageZip>.instence.itemWeapon = recourceSprites[2].sprites;
            Singleton<UIImageZip>.instence.itemArmor = recourceSprites[3].sprites;
            Singleton<UIImageZip>.instence.unitIconZip = recourceSprites[4].sprites;
            Singleton<UIImageZip>.instence.unitZip = recourceSprites[5].sprites;
            Singleton<UIImageZip>.instence.questImage = recourceSprites[6].sprites;
            // Marks loading done so a later Awake skips this block and Update may proceed.
            Singleton<GlobalData>.instence.initLoad = true;
        }

        Singleton<SteamLeaderBoard>.instence.InitSteamLeaderBoard();
        // The instance is read and discarded; only the access is wanted.
        _ = Singleton<SteamAchievement>.instence;
    }

    protected override void Start()
    {
        base.Start();
        // No joystick names means controlMode 0, which is saved and overrides the value loaded in
        // Awake.
        if(Input.GetJoystickNames().Length == 0)
        {
            Singleton<GameData>.instence.controlMode = 0;
            BaseSave.CommonSaveBinary<int>("ControlMode", Singleton<GameData>.instence.controlMode);
        }
        SingletonObj<DLCLoad>.instence.CheckDLC();
        
    }

    private void Update()
    {
        if (!fadeLogo.activeInHierarchy)
        {
            // Both completeData from StartNext and initLoad must hold; the check repeats every
            // frame until they do.
            if (completeData && Singleton<GlobalData>.instence.initLoad)
            {
                Singleton<SteamLeaderBoard>.instence.UpdateScore(0, 1);
                LoadScene("MainScene");
            }
        }
    }

    public void StartNext()
    {
        completeData = true;
    }
}
