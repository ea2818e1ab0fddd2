/*
 * Pre-creates ten PointQuest markers under pointZip and ten QuestButton markers under worldMap,
 * then hands them out on request. An item is free only while it is inactive and its use flag is
 * clear. Popping sets use but leaves the item inactive for the caller to set up, and the item
 * stays reserved until ResetPool clears every flag and hides everything. When no item is free, one
 * more is created, so the pool grows.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointQuestPool : MonoBehaviour
{
    public PointQuest       pointObj;
    public Transform        pointZip;
    private List<PointQuest> pointQuest_Case;

    public Transform        worldMap;
    public QuestButton      showObj;
    private List<QuestButton> showObj_Case;

    private void Awake()
    {
        pointQuest_Case = new List<PointQuest>();
        showObj_Case = new List<QuestButton>();
        CreatePointPool(10);
        CreateShowQuest(10);
    }
    //Point
    void CreatePointPool(int size)
    {
        for(int i = 0; i < size; i++)
        {
            PushPointsPool(Instantiate(pointObj, pointZip));
        }
    }
    void PushPointsPool(PointQuest pointQuest)
    {
        pointQuest_Case.Add(pointQuest);
        pointQuest.gameObject.SetActive(false);
    }
    public PointQuest PopPointPool()
    {
        for (int i = 0; i < pointQuest_Case.Count; i++)
        {
            // Both checks are needed: a popped item stays inactive until the caller shows it, and
            // a marker hidden by distance is inactive yet still in use.
            if (!pointQuest_Case[i].gameObject.activeInHierarchy && 
                !pointQuest_Case[i].use)
            {
                PointQuest freeQuest = pointQuest_Case[i];
                freeQuest.use = true;
                return freeQuest;
            }
        }

        // The newly created item is the last one in the list.
        CreatePointPool(1);
        PointQuest lastQuest = pointQuest_Case[pointQuest_Case.Count - 1];
        lastQuest.use = true;
        return lastQuest;
    }
    //Quest
    void CreateShowQuest(int size)
    {
        for(int i = 0; i < size; i++)
        {
            PushShowQuest(Instantiate(showObj, worldMap));
        }
    }
    void PushShowQuest(QuestButton questButton)
    {
        showObj_Case.Add(questButton);
        questButton.gameObject.SetActive(false);
    }
    public QuestButton PopShowQuest()
    {
        for (int i = 0; i < showObj_Case.Count; i++)
        {
            if (!showObj_Case[i].gameObject.activeInHierarchy &&
                !showObj_Case[i].use)
            {
                showObj_Case[i].use = true;
                return showObj_Case[i];
            }
        }

        CreateShowQuest(1);
        showObj_Case[showObj_Case.Count - 1].use = true;
        return showObj_Case[showObj_Case.Count - 1];
    }


    //Function
    public void ResetPool()
    {
        for (int i = 0; i < showObj_Case.Count; i++)
        {
            showObj_Case[i].use = false;
            showObj_Case[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < pointQuest_Case.Count; i++)
        {
            pointQuest_Case[i].use = false;
            pointQuest_Case[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// This only disables the buttons of other shown quests, and they stay non-interactable until
    /// other code changes them.
    /// </summary>
    public void AllQuestOffExceptOne(int questNum)
    {
        for (int i = 0; i < showObj_Case.Count; i++)
        {
            if (showObj_Case[i].gameObject.activeInHierarchy &&
                showObj_Case[i].use &&
                showObj_Case[i].worldPiece.quest.questNumber != questNum)
            {
                showObj_Case[i].btns[0].interactable = false;
            }
        }
    }
    public QuestButton FindQuest(int questNum)
    {
        QuestButton targetQuest = null;
        // Scans the whole list, so with several matches the last one wins; returns null when none
        // matches.
        for (int i = 0; i < showObj_Case.Count; i++)
        {
            if (showObj_Case[i].gameObject.activeInHierarchy &&
                showObj_Case[i].use &&
                showObj_Case[i].worldPiece.quest.questNumber == questNum)
            {
                targetQuest = showObj_Case[i];
            }
        }
        return targetQuest;
    }
    public List<QuestButton> GetQuestPoint()
    {
        // Returns the live list, so callers see later growth and can change it.
        return showObj_Case;
    }
}
