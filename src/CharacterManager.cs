/*
 * Spawns, upgrades and steers the player's party of units during play. Start reads the chosen unit
 * numbers from GameData and passes each one to ActiveOnPlayer. ActiveOnPlayer pops a pooled unit,
 * builds its stats with GetPlayerStat and its skill with GetSkilleStat, then runs MergeSystem so
 * that mergeCont matching units of one tier fold into a single unit of the next tier. playerZip is
 * the shared roster: spawning, merging, DieUnit and the formation sort all change it. Each frame
 * SetMoveMent steers its first ten units toward formation slots, and Update disables this
 * component once the roster is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
    public FomationManager fomationManager;
    public PlayController playController;
    /// <summary>
    /// Taken from the first child in Awake, so the child order of this object matters.
    /// </summary>
    PlayerPool playerPool;

    int[] choiceUnitType;
    public UnitManager unitManager;
    /// <summary>
    /// Live roster; list position decides each unit's formation slot in SetMoveMent, and entry 0
    /// gets double the steering velocity.
    /// </summary>
    public List<PlayerBase> playerZip;
    public BuffSystem buffSystem;

    public ObjTargetMove mergeEffect;

    /// <summary>
    /// True only when the roster has a first unit and that unit is active in the hierarchy; an
    /// empty roster gives false instead of an index error.
    /// </summary>
    public bool PlayerCheck
    {
        get
        {
            if (playerZip.Count > 0)
            {
                return playerZip[0].gameObject.activeInHierarchy;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Read once in Start. While set, starting units use tier 2 and GetPlayerStat takes the level
    /// from GameData instead of the user's unit data.
    /// </summary>
    bool infiniteMode;

    [SerializeField]
    InGameUnitPopup unitPopup;

    [SerializeField]
    CircleManager circleManager;

    [SerializeField]
    GameObject carriage;

    /// <summary>
    /// Transform of the most recently popped unit. After a chain of merges it is the final merged
    /// unit, which mergeEffect then follows.
    /// </summary>
    Transform currentLastPlayer;

    private void Awake()
    {
        playerPool = transform.GetChild(0).GetComponent<PlayerPool>();
    }

    private void Start() {
        playerZip = unitManager.GetPlayerZip();

        playerPool.Player_Create(unitManager.GetPlayerZip(), 1);

        choiceUnitType = new int[unitManager.GetPlayerZip().Count];

        // Must be read before the loop below, because ActiveOnPlayer and GetPlayerStat branch on
        // it.
        infiniteMode = Singleton<GameData>.instence.infiniteMode;

        // Each slot of unitNumber holds a unit index, or -1 for an empty slot. Slots are spawned
        // in order at the controller's position, and the formation is re-sorted after each one.
        for(int i = 0; i < Singleton<GameData>.instence.unitNumber.Length; i++)
        {
            int num = Singleton<GameData>.instence.unitNumber[i];

            if(num != -1)
            {
                // Infinite mode starts every unit at tier 2; otherwise the tier comes from the
                // user's saved entry for that unit index.
                int tier = infiniteMode ? 2 : SingletonObj<UserData>.instence.unitInfos[num].tier;

                ActiveOnPlayer(num, playController.transform.position, tier, false);

                SetSortPosition();
            }
        }

        // Outside infinite mode, plays a voice line for the unit in the first slot.
        // Random.Range(1, 3) on ints yields 1 or 2, which is appended to the name in sound slot 9.
        if(!infiniteMode)
        {
            SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[Singleton<DataManager>.instence.unitData.friendlyStat[0].
                playerStats[Singleton<GameData>.instence.unitNumber[0]].playerIndex].soundName[9] + Random.Range(1, 3).ToString());
        }

        // With fastMoveOn, every roster unit is hidden and the carriage object is shown instead.
        if(Singleton<GameData>.instence.fastMoveOn)
        {
            for(int i = 0; i < playerZip.Count; i++)
            {
                playerZip[i].gameObject.SetActive(false);
            }

            carriage.SetActive(true);
        }
    }

    /// <summary>
    /// Counter used only to give each spawned unit a distinct numeric name.
    /// </summary>
    int namenum;
    /// <summary>
    /// Indexes below 1000 are type 0 and the rest are type 1, with the kind taken as the index
    /// modulo 1000: 1003 gives type 1, kind 3, and 18 gives type 0, kind 18. Unless leaveArmy is
    /// set, the unit goes through MergeSystem and the formation sort, and a merge calls this method
    /// again for the upgraded unit. With leaveArmy set, the unit breaks away and is removed from
    /// playerZip.
    /// </summary>
    public void ActiveOnPlayer(int unitIndex, Vector3 pt, int tier = 0, bool leaveArmy = false)
    {
        PlayerBase player = playerPool.Pop_Player(playerZip);
        currentLastPlayer = player.transform;

        int unitType = unitIndex < 1000 ? 0 : 1;
        int unitKind = unitIndex % 1000;

        player.SetBuff(buffSystem);
        player.SetData(GetPlayerStat(unitType, unitKind, tier));

        player.name = namenum.ToString();
        namenum++;

        // Only type 0 units with a tier above 0 get a skill; GetSkilleTier turns the tier into a
        // slot of the three-entry skilles array.
        if (unitType == 0)
        {
            if (player.playerStat.myTier > 0)
            {
                player.SetSkille(GetSkilleStat(player.playerStat.skilles[GetSkilleTier(player.playerStat.myTier)]));

                // Unit index 18 carries the circle manager: it is reparented to the unit at its
                // local origin, maxSegment is set to the skill's bullet count and segmentCount is
                // reset to 0.
                if (unitIndex == 18)
                {
                    circleManager.transform.parent = player.transform;
                    circleManager.transform.localPosition = Vector3.zero;

                    circleManager.maxSegment = player.skilleStat.bulletCount;
                    circleManager.segmentCount = 0;
                }
            }
        }

        // Placed before SetActive so the unit is activated at pt.
        player.transform.position = pt;
        player.gameObject.SetActive(true);

        buffSystem.BuffValue(player.playerStat.attackType, player.playerStat.attackDamage);
        buffSystem.GetBuffEffectKind(player);

        // The override is looked up by unit type, kind and tier, so the table needs an entry for
        // each tier a unit can reach, up to 5 through merging.
        player.SetAniController(Singleton<DataManager>.instence.animationZips[unitType].animatorOverrideControllers[unitKind].
            animatorOverrideControllers[player.playerStat.myTier]);
        player.Ani().SetBool("Attack", true);

        if (!leaveArmy)
        {
            MergeSystem(unitIndex, player.playerStat.myTier);
            SetSortPosition();
        }
        else if(leaveArmy)
        {
            player.BreakawayArmy();
            playerZip.Remove(player);
        }

        // The sound set is playerIndex modulo 1000 when that falls inside soundNameInfos,
        // otherwise 0. With 12 entries, playerIndex 1003 uses 3 and 1015 falls back to 0.
        int ind = Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos.Count > player.playerStat.playerIndex % 1000 ? player.playerStat.playerIndex % 1000 : 0;

        // Only the first four sound names are copied into the unit.
        for (int j = 0; j < 4; j++)
        {
            player.SetSoundName(j, Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[ind].soundName[j]);
        }

        if (unitPopup != null)
        {
            unitPopup.SetUnits();
        }

        // Set after any merge triggered above, so partyCount matches the final roster size.
        Singleton<GameData>.instence.partyCount = playerZip.Count;
    }

    /// <summary>
    /// Builds a fresh stat block from the friendly table entry, scaled by level and tier. The level
    /// comes from the user's unit data for playerIndex below 1000, or from GameData in infinite
    /// mode, and otherwise stays 0. lv is that level capped at 100.
    /// </summary>
    PlayerStat GetPlayerStat(int unitType, int unitKind, int tier) {
        PlayerStat playerStat = new PlayerStat();

        int playerLv = 0;
        int lv = 0;

        playerStat.myTier = tier;
        playerStat.playerIndex = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].playerIndex;

        if(!infiniteMode)
        {
            if (playerStat.playerIndex < 1000)
            {
                playerLv = SingletonObj<UserData>.instence.unitInfos[playerStat.playerIndex].lv;
            }
        }
        else
        {
            playerLv = Singleton<GameData>.instence.infiniteModeLv;
        }

        lv = playerLv <= 100 ? playerLv : 100;

        // Worked example with lv 50 and tier 2: attackDelay ×(1 − 0.05 − 0.06) = 0.89, bulletSpeed
        // ×(1 + 0.05 + 0.45) = 1.5, bulletLength ×1.3 and knockBack ×(1 + 1.0 + 0.3) = 2.3.
        playerStat.attackDelay = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].attackDelay * (1 - 0.001f * lv - 0.02f * (tier + 1));
        playerStat.attackKind = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].attackKind;
        playerStat.bulletImageType = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].bulletImageType;
        playerStat.bulletSpeed = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].bulletSpeed * (1 + 0.001f * lv + 0.15f * (tier + 1));
        playerStat.bulletLength = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].bulletLength * (1 + 0.1f * (tier + 1));
        playerStat.bulletEffectImageDestroy = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].bulletEffectImageDestroy;
        playerStat.bulletEffectImageDamage = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].bulletEffectImageDamage;
        // Damage uses the uncapped playerLv instead of lv. At level 50 and tier 2 it is 0.5 + 1.5
        // + 1.5 = 3.5 times the base, and it keeps growing past level 100 while the other stats
        // stop scaling there.
        playerStat.attackDamage = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].attackDamage * (0.5f + 0.03f * playerLv + 0.5f * (tier + 1));
        playerStat.knockBack = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].knockBack * (1 + 0.02f * lv + 0.1f * (tier + 1));
        playerStat.attackType = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].attackType;
        // The skill ids are copied into a new three-entry array, so changes to this stat leave the
        // table's array untouched.
        playerStat.skilles = new int[3];
        playerStat.skilles[0] = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].skilles[0];
        playerStat.skilles[1] = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].skilles[1];
        playerStat.skilles[2] = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].skilles[2];
        playerStat.attackPosition = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].attackPosition;

        // Equipment bonuses apply only outside infinite mode and only when playerIndex is below
        // 1000.
        if(!Singleton<GameData>.instence.infiniteMode)
        {
            if (playerStat.playerIndex < 1000)
            {
                int swordIndex = SingletonObj<UserData>.instence.unitInfos[playerStat.playerIndex].swordItemIndex;
                // A negative item index means nothing is equipped, so that slot gives no bonus.

                int armorIndex = SingletonObj<UserData>.instence.unitInfos[playerStat.playerIndex].armorItemIndex;

                // Item tiers count from tier + 1 and multiply the level-scaled values: a tier 2
                // sword gives ×1.3 damage, and tier 2 armor gives ×0.91 delay.
                if (swordIndex >= 0)
                    playerStat.attackDamage *= 1 + (SingletonObj<UserData>.instence.myItems[swordIndex].tier + 1) * 0.1f;
                if (armorIndex >= 0)
                    playerStat.attackDelay *= 1 - (SingletonObj<UserData>.instence.myItems[armorIndex].tier + 1) * 0.03f;
            }
        }

        return playerStat;
    }

    /// <summary>
    /// Copies every field of skill table entry num into a new SkilleStat; num is the skill id
    /// chosen from the unit's skilles array.
    /// </summary>
    SkilleStat GetSkilleStat(int num)
    {
        return new SkilleStat()
        {
            skilleIndex = Singleton<DataManager>.instence.unitData.skilleStats[num].skilleIndex,
            attackDelay = Singleton<DataManager>.instence.unitData.skilleStats[num].attackDelay,
            attackKind = Singleton<DataManager>.instence.unitData.skilleStats[num].attackKind,
            bulletImageType = Singleton<DataManager>.instence.unitData.skilleStats[num].bulletImageType,
            bulletSpeed = Singleton<DataManager>.instence.unitData.skilleStats[num].bulletSpeed,
            bulletLength = Singleton<DataManager>.instence.unitData.skilleStats[num].bulletLength,
            bulletCount = Singleton<DataManager>.instence.unitData.skilleStats[num].bulletCount,
            bulletEffectImageDestroy = Singleton<DataManager>.instence.unitData.skilleStats[num].bulletEffectImageDestroy,
            bulletEffectImageDamage = Singleton<DataManager>.instence.unitData.skilleStats[num].bulletEffectImageDamage,
            attackDamage = Singleton<DataManager>.instence.unitData.skilleStats[num].attackDamage,
            knockBack = Singleton<DataManager>.instence.unitData.skilleStats[num].knockBack,
            attackType = Singleton<DataManager>.instence.unitData.skilleStats[num].attackType
        };
    }

    /// <summary>
    /// Once this leaves the roster empty, Update reports the loss and disables the component.
    /// </summary>
    public void DieUnit(PlayerBase player)
    {
        playerZip.Remove(player);

        if (unitPopup != null)
        {
            unitPopup.SetUnits();
        }
    }

    /// <summary>
    /// Reapplies level scaling to every roster unit with level num, using the GetPlayerStat
    /// formulas and each unit's current tier. lv is num capped at 100, and damage uses the uncapped
    /// num. Only attackDelay, bulletSpeed, attackDamage and knockBack are rewritten, each from its
    /// base table value.
    /// </summary>
    public void UnitAllLevelUp(int num)
    {
        int playerLv = num;
        int lv = playerLv < 100 ? playerLv : 100;

        for(int i = 0; i < playerZip.Count; i++)
        {
            // Type and kind are rebuilt from playerIndex the same way ActiveOnPlayer splits a unit
            // index.
            int unitType = playerZip[i].playerStat.playerIndex < 1000 ? 0 : 1;
            int unitKind = playerZip[i].playerStat.playerIndex % 1000;

            playerZip[i].playerStat.attackDelay = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].attackDelay * (1 - 0.001f * lv - 0.02f * (playerZip[i].playerStat.myTier + 1));
            playerZip[i].playerStat.bulletSpeed = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].bulletSpeed * (1 + 0.001f * lv + 0.15f * (playerZip[i].playerStat.myTier + 1));
            playerZip[i].playerStat.attackDamage = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].attackDamage * (0.5f + 0.03f * playerLv + 0.5f * (playerZip[i].playerStat.myTier + 1));
            playerZip[i].playerStat.knockBack = Singleton<DataManager>.instence.unitData.friendlyStat[unitType].playerStats[unitKind].knockBack * (1 + 0.02f * lv + 0.1f * (playerZip[i].playerStat.myTier + 1));
        }
    }

    /// <summary>
    /// Maps a tier to a skill slot: values below 3 give 0, 3 and 4 give 1, 5 gives 2, and 6 or more
    /// are returned unchanged. ActiveOnPlayer calls it only for tiers above 0.
    /// </summary>
    int GetSkilleTier(int num)
    {
        if (num < 3)
        {
            num = 0;
        }
        else if (num < 5)
        {
            num = 1;
        }
        else if (num < 6)
        {
            num = 2;
        }

        return num;
    }

    /// <summary>
    /// SetMoveMent assigns formation slots by list position, so any reordering done here decides
    /// which slot each unit takes.
    /// </summary>
    public void SetSortPosition()
    {
        fomationManager.BuubleSort(playerZip);
    }

    /// <summary>
    /// Steering runs before the empty check. Once the roster is empty, false is sent through
    /// CheckBoolFunc and the component disables itself, so the signal goes out once.
    /// </summary>
    private void Update()
    {
        SetMoveMent();

        if(playerZip.Count == 0)
        {
            SingletonObj<InGameData>.instence.CheckBoolFunc.Invoke(false);

            enabled = false;
        }
    }

    int unitSize;

    /// <summary>
    /// unitSize is the party size capped at 10; unitSize − 1 selects a layout row of fomationPts,
    /// and entry i of that row is unit i's slot. Each target is the centerLine point at the negated
    /// slot y, truncated to int, plus the slot offset scaled by dashPlayerMove. With 4 units and a
    /// slot y of −2, the unit aims at centerLine[2] plus its scaled offset.
    /// </summary>
    public void SetMoveMent()
    {
        unitSize = playerZip.Count < 10 ? playerZip.Count : 10;

        // An empty roster skips the leader and leaves the loop below with nothing to do.
        if (playerZip.Count != 0)
        {
            playerZip[0].MoveMent(ArriveBehaviors(playController.centerLine[(int)(fomationManager.fomationPts[unitSize - 1][0].
                fomationPts.y * -1)] + fomationManager.fomationPts[unitSize - 1][0].fomationPts * SingletonObj<InGameData>.
                instence.dashPlayerMove, playerZip[0].transform.position) * 2f);
        }

        for (int i = 1; i < playerZip.Count; i++)
        {
            // Units past the tenth have no formation slot and just move along Vector3.up.
            if (i < 10)
            {
                playerZip[i].MoveMent(ArriveBehaviors(playController.centerLine[(int)(fomationManager. fomationPts[unitSize - 1][i].
                    fomationPts.y * -1)] + fomationManager.fomationPts[unitSize - 1][i].fomationPts * SingletonObj<InGameData>.instence.dashPlayerMove, playerZip[i].transform.position));
            }
            else
            {
                playerZip[i].MoveMent(Vector3.up);
            }
        }
    }

    /// <summary>
    /// The result equals (obj − myPt) / 0.3 minus the unit vector of myPt, so speed falls off
    /// linearly as the target nears. For myPt (2,0,0) and obj (2,1,0) that gives (0,3.33,0) −
    /// (1,0,0) = (−1,3.33,0).
    /// </summary>
    public Vector3 ArriveBehaviors(Vector3 obj, Vector3 myPt) {
        Vector3 desired_velocity = obj - myPt;
        float distance = Vector3.Distance(obj, myPt);

        // A zero distance returns zero, which also avoids dividing by distance.
        if (distance > 0)
        {
            float decelerationTweaker = 0.3f; // 조절값 (값이 클수록 서서히 멈춘다.)
            float playerSpeed = distance / (1 * decelerationTweaker);

            return desired_velocity * playerSpeed / distance - myPt.normalized;
        }
        else
        {
            return Vector3.zero;
        }
    }

    /// <summary>
    /// Number of units with the same index and tier needed for a merge; it also sizes the buffer in
    /// MergeSystem.
    /// </summary>
    [SerializeField]
    int mergeCont;

    /// <summary>
    /// When exactly mergeCont roster units match unitIndex and tier, they are deactivated, and one
    /// unit of tier + 1 (capped at 5) spawns at the last one's position. That spawn runs
    /// MergeSystem again, so merges chain. With mergeCont 3, adding a third tier 1 unit while two
    /// tier 2 units exist ends with one tier 3 unit.
    /// </summary>
    void MergeSystem(int unitIndex, int tier)
    {
        int index = 0;

        PlayerBase[] mergeUnit = new PlayerBase[mergeCont];

        for (int i = 0; i < playerZip.Count; i++)
        {
            if (playerZip[i].playerStat.playerIndex == unitIndex)
            {
                if (playerZip[i].playerStat.myTier == tier)
                {
                    mergeUnit[index] = playerZip[i];
                    index++;
                }
            }
        }

        // Skill and delay are read from the first match before it is deactivated, so they can be
        // handed to the merged unit.
        AttackBase skille = mergeUnit[0].skille;
        float skilleDelay = mergeUnit[0].skilleDelay;

        if (index == mergeCont)
        {
            for(int i = 0; i < mergeCont; i++)
            {
                mergeUnit[i].MergeOn();
                mergeUnit[i].gameObject.SetActive(false);
            }

            tier++;

            if(tier > 5)
            {
                tier = 5;
            }

            ActiveOnPlayer(unitIndex, mergeUnit[mergeCont - 1].transform.position, tier);

            // The first roster unit with this index takes the carried skill and delay, whatever
            // its tier.
            for (int i = 0; i < playerZip.Count; i++)
            {
                if (playerZip[i].playerStat.playerIndex == unitIndex)
                {
                    MergeSkille(playerZip[i], unitIndex, skille);
                    playerZip[i].skilleDelay = skilleDelay;

                    break;
                }
            }

            // currentLastPlayer was set by the nested ActiveOnPlayer, so the effect follows the
            // newest merged unit.
            mergeEffect.SetObj(currentLastPlayer);

            SingletonObj<SoundSystem>.instence.PlayUISound("success");
        }
    }

    /// <summary>
    /// Index 17 reloads its skill type and gets one shield, and 18 does nothing. For 19 and 20, if
    /// the old skill object is still active, its owner and player are pointed at the new unit,
    /// which takes the skill and then has its game object deactivated. Other indexes are left
    /// untouched.
    /// </summary>
    void MergeSkille(PlayerBase player, int playerIndex, AttackBase skille)
    {
        switch(playerIndex)
        {
            case 17:
                player.attackTypesZip.GetSkilleType(player);
                player.shieldCount = 1;
                break;
            case 18:
                break;
            case 20:
                if (skille != null)
                {
                    if (skille.gameObject.activeInHierarchy)
                    {
                        skille.attackOwner = player;
                        skille.attackPlayer = player;
                        player.skille = skille;

                        player.gameObject.SetActive(false);
                    }
                }
                break;
            case 19:
                if (skille != null)
                {
                    if (skille.gameObject.activeInHierarchy)
                    {
                        skille.attackOwner = player;
                        skille.attackPlayer = player;
                        player.skille = skille;

                        player.gameObject.SetActive(false);
                    }
                }
                break;
            default:
                break;
        }
    }
}
