/*
 * Debug panel built on baseui. C shows or hides the cheat object, and texts[0] shows the current
 * totalRatio every frame. The 2xSpeedMode toggle switches Time.timeScale between 2 and 1. The
 * buttons read numbers from inputs 0 to 2 to spawn an enemy or a player unit, and Exe closes the
 * panel.
 */
using UnityEngine;

public class SpeedMult : baseui {

    public GameObject cheat; //치트버튼   
    public CreateEnemy createEnemy;
    public CharacterManager characterManager;

    protected override void Start ()   
	{       
        base.Start();
    }

	protected override void Update (){

        if (Input.GetKeyDown(KeyCode.C))
        {
            if (cheat != null)
                cheat.SetActive(!cheat.activeInHierarchy);
        }
        texts[0].text = "Total Ratio Value" + System.Environment.NewLine + SingletonObj<InGameData>.instence.totalRatio.ToString();
    }

    public void OffCheat()
    {
        cheat.SetActive(false);
    }

    protected override void ToggleFuntion(string togglename, string tagname, bool ison) {
        base.ToggleFuntion(togglename, tagname, ison);

        switch (togglename)
        {
            case "2xSpeedMode":
                {
                    // A timeScale of 2 doubles Time.deltaTime, so every deltaTime-driven timer and
                    // movement runs twice as fast.
                    if (ison)
                        Time.timeScale = 2.0f;
                    else
                        Time.timeScale = 1f;
                    break;
                }
        }
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        base.ButtonFuntion(btnname, tagname);
        switch (btnname)
        {
            case "SetEnemyUnit":
                {
                    // int.Parse throws on empty or non-numeric text, so the range check only sees
                    // valid numbers; codes 0 to 45 spawn at (0, 15, 0).
                    int enemyCode = int.Parse(inputs[0].text);                    
                        
                    if (enemyCode >= 0 && enemyCode < 46)
                        createEnemy.SpawnEnemy(enemyCode, Vector3.up * 15);
                    break;
                }
            case "SetUnitCol":
                {                  
                    int unitCode = int.Parse(inputs[1].text);
                    int unitTier = int.Parse(inputs[2].text);
                    // A unit is accepted if its code is below the count of
                    // friendlyStat[0].playerStats or from 1000 to 1014, with a tier from 0 to 5.
                    // For example, code 1003 at tier 2 spawns at the origin, while tier 6 does
                    // nothing.
                    if (((unitCode >= 0 && unitCode < Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats.Count)
                        || (unitCode >= 1000 && unitCode < 1015))
                        && (unitTier >=0 && unitTier < 6))
                    {
                        characterManager.ActiveOnPlayer(unitCode, Vector3.zero, unitTier, false);
                    }
                    break;
                }
            case "Exe":
                {
                    OffCheat();
                    break;
                }
        }
    }

    /// <summary>
    /// Each of these helpers writes one value into every unit from GetPlayerZip, calling
    /// GetPlayerZip again on every step.
    /// </summary>
    void SetUnitAttackDelay(float attackDelay)
    {
        for (int i = 0; i < SingletonObj<UnitManager>.instence.GetPlayerZip().Count; i++)
        {
            SingletonObj<UnitManager>.instence.GetPlayerZip()[i].playerStat.attackDelay = attackDelay;
        }
    }

    void SetUnitAttackDamage(float attackDamage)
    {
        for (int i = 0; i < SingletonObj<UnitManager>.instence.GetPlayerZip().Count; i++)
        {
            SingletonObj<UnitManager>.instence.GetPlayerZip()[i].playerStat.attackDamage = attackDamage;
        }
    }

    void SetUnitColCheck(bool colCheck)
    {
        for (int i = 0; i < SingletonObj<UnitManager>.instence.GetPlayerZip().Count; i++)
        {
            SingletonObj<UnitManager>.instence.GetPlayerZip()[i].CapsulCol().enabled = colCheck;
        }
    }  
}
