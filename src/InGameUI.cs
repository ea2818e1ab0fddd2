/*
 * In-game HUD. Each frame it shows the distance travelled, a progress bar filled from
 * MainGameManager.ShowCurrentDis, and a quest line that depends on the active clear condition.
 * Start reads the quest's clear condition; with no quest it stays at -1, and then SetQuestText
 * matches no case. In a boss-kill quest it shows the boss portrait, and the boss health bar fills
 * only after SetBossStat has given it an EnemyStat. Gold is pushed in from outside through
 * SetGoldText.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameUI : baseui
{
    private float showMoveWord = 0;
    private int currentQuestNum;
    public GameObject bossShow;

    private EnemyStat enemyStat;
    private float maxHp;

    public GameObject InGameAchievement;
    private float bossRatio;
    protected override void SetLanguage()
    {
        texts[4].text = Singleton<GlobalData>.instence.uiWord[14] + " : " + SingletonObj<UserData>.instence.userInfo.lv.ToString();
        if(Singleton<GameData>.instence.questCheck)
        {
            // The achievement panel is switched on only when a quest is active.
            InGameAchievement.SetActive(true);
        }
    }

    protected override void Start()
    {
        base.Start();
        currentQuestNum = -1;
        if (Singleton<GameData>.instence.questWarInfo != null)
        {
            currentQuestNum = Singleton<GameData>.instence.questWarInfo.clearCondition;
            if (currentQuestNum == (int)ClearKind.Boss_Kill)
            {
                // For a boss quest, clearNumber is an enemy index: it chooses both the boss
                // portrait and the monster name.
                images[1].sprite = pics[Singleton<DataManager>.instence.GetBossIndexNum(Singleton<GameData>.instence.questWarInfo.clearNumber)];
                texts[3].text = Singleton<GlobalData>.instence.uiWord[47] + " " + Singleton<GlobalData>.instence.monsterWord[Singleton<GameData>.instence.questWarInfo.clearNumber];
                texts[3].rectTransform.anchoredPosition = new Vector2(143, -10);
                bossShow.SetActive(true);
            }
        }

        SetQuestText(currentQuestNum);
        // texts[5] gets a copy of the quest line as it stands after the first SetQuestText. Update
        // rewrites only texts[3], so this copy does not change later.
        texts[5].text = texts[3].text;
    }

    protected override void Update()
    {
        // The counter grows by deltaTime × scrollSpeed × 0.1 and is shown after a further × 0.1
        // with one decimal. For example, scrollSpeed 20 for one second adds 2 and shows 0.2 KM.
        showMoveWord += Time.deltaTime * SingletonObj<InGameData>.instence.scrollSpeed*0.1f;
        texts[0].text = (showMoveWord * 0.1f).ToString("F1") + " KM";

        images[3].fillAmount = SingletonObj<MainGameManager>.instence.ShowCurrentDis();
        SetQuestText(currentQuestNum);
    }

    public void SetGoldText(int gold)
    {
        texts[1].text = gold.ToString();
    }

    /// <summary>
    /// 퀘스트일 경우 나오는 내용
    /// </summary>
    private void SetQuestText(int num)
    {
        switch (num)
        {
            case (int)ClearKind.Boss_Kill:
                // The ratio uses the boss's current hp over the hp captured in SetBossStat, so the
                // bar starts full and drains.
                if (enemyStat != null) images[2].fillAmount = enemyStat.hp / maxHp;
                break;
            case (int)ClearKind.Street:
                // Each counting condition shows its label, the progress value from its own
                // clearConditions slot, and the clearNumber target, for example "label 3/10".
                texts[3].text = Singleton<GlobalData>.instence.uiWord[58] + " " + 
                    SingletonObj<InGameData>.instence.clearConditions[1].ToString() + "/" + 
                    Singleton<GameData>.instence.questWarInfo.clearNumber.ToString();
                break;
            case (int)ClearKind.Total_Kill:
                texts[3].text = Singleton<GlobalData>.instence.uiWord[48] + " " + 
                    SingletonObj<InGameData>.instence.clearConditions[2].ToString() + "/" +
                    Singleton<GameData>.instence.questWarInfo.clearNumber.ToString();
                break;
            case (int)ClearKind.Gold_income:
                texts[3].text = Singleton<GlobalData>.instence.uiWord[59] + " " + 
                    SingletonObj<InGameData>.instence.clearConditions[3].ToString() + "/" + 
                    Singleton<GameData>.instence.questWarInfo.clearNumber.ToString();
                break;
            case (int)ClearKind.Iron_Collection:
                texts[3].text = Singleton<GlobalData>.instence.uiWord[49] + " " +
                    SingletonObj<InGameData>.instence.clearConditions[4].ToString() + "/" +
                    Singleton<GameData>.instence.questWarInfo.clearNumber.ToString();
                break;
            case (int)ClearKind.Leather_Collection:
                texts[3].text = Singleton<GlobalData>.instence.uiWord[50] + " " +
                    SingletonObj<InGameData>.instence.clearConditions[5].ToString() + "/" +
                    Singleton<GameData>.instence.questWarInfo.clearNumber.ToString();
                break;
            case (int)ClearKind.Cloth_Collection:
                texts[3].text = Singleton<GlobalData>.instence.uiWord[51] + " " +
                    SingletonObj<InGameData>.instence.clearConditions[6].ToString() + "/" +
                    Singleton<GameData>.instence.questWarInfo.clearNumber.ToString();
                break;
            case (int)ClearKind.Tree_Collection:
                texts[3].text = Singleton<GlobalData>.instence.uiWord[52] + " " +
                    SingletonObj<InGameData>.instence.clearConditions[7].ToString() + "/" +
                    Singleton<GameData>.instence.questWarInfo.clearNumber.ToString();
                break;
            case (int)ClearKind.Jewelry_Collection:
                texts[3].text = Singleton<GlobalData>.instence.uiWord[53] + " " +
                    SingletonObj<InGameData>.instence.clearConditions[8].ToString() + "/" +
                    Singleton<GameData>.instence.questWarInfo.clearNumber.ToString();
                break;
            case (int)ClearKind.Number_of_rescued_Colleagues:
                texts[3].text = Singleton<GlobalData>.instence.uiWord[54] + " " +
                    SingletonObj<InGameData>.instence.clearConditions[9].ToString() + "/" +
                    Singleton<GameData>.instence.questWarInfo.clearNumber.ToString();
                break;
            case (int)ClearKind.Npc_rescue:
                texts[3].text = Singleton<GlobalData>.instence.uiWord[55] + " " +
                    SingletonObj<InGameData>.instence.clearConditions[10].ToString() + "/" +
                    Singleton<GameData>.instence.questWarInfo.clearNumber.ToString();
                break;
            case (int)ClearKind.Princess_rescue:
                // Princess rescue measures progress by distance moved, cut to an int, and not by a
                // clearConditions slot.
                texts[3].text = Singleton<GlobalData>.instence.uiWord[56] + " " +
                    ((int)SingletonObj<InGameData>.instence.moveDistance).ToString() + "/" +
                    Singleton<GameData>.instence.questWarInfo.clearNumber.ToString();
                break;
            case (int)ClearKind.village_defense:
                // Village defense shows only a fixed label, with no counter.
                texts[3].text = Singleton<GlobalData>.instence.uiWord[57];
                break;
        }
    }


    public void SetBossStat(EnemyStat _enemyStat)
    {
        enemyStat = _enemyStat;
        // maxHp is taken from the hp at the time of the call, so this must run while the boss is
        // still at full health for the bar to start full.
        maxHp = enemyStat.hp;
    }
}
