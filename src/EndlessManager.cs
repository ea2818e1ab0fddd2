/*
 * Unlocks the endless tower button on the mode screen once any of the three save slots has
 * finished the tutorial's RESULT step. Pressing that button opens the endless selection scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 무한 모들 플레이업 매니저
/// </summary>
public class EndlessManager : baseui {

    protected override void SetLanguage()
    {
        base.SetLanguage();
    }


    protected override void Start()
    {
        base.Start();
        //Load Game Slot StoryMod 클리어 체크!
        for(int i = 0; i < 3; i++)
        {
            // slotNum is stepped through 1 to 3 around the tutorial lookups and left at -1
            // afterwards, whether or not a slot matched.
            Singleton<GameData>.instence.slotNum = i + 1;
            if (BaseSave.FileExist("tutorial") && BaseSave.LoadBinary<bool[]>("tutorial")[(int)TutorialType.RESULT])
            {
                images[0].gameObject.SetActive(false);
                btns[0].interactable = true;
                break;
            }
        }
        Singleton<GameData>.instence.slotNum = -1;
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        base.ButtonFuntion(btnname, tagname);
        switch(btnname)
        {
            case "EndlessTower":
                SingletonObj<SceneSystem>.instence.SetSceneName("EndlessChoiceScene");
                break;
        }
    }
}
