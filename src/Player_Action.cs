/*
 * Gathers a player's skill-firing behaviours as State<PlayerBase> subclasses and hands one out by
 * integer skill type through GetState. Each attack state computes a cooldown in Start. In Update
 * it counts obj.skilleDelay up at 60 units per second and feeds it to the gauge bar. Once the
 * cooldown passes, it fires through attackTypesZip (or spawns a unit), resets the delay and
 * recomputes the cooldown, so buff changes apply to the next cycle. The constructor builds one
 * instance of each state and they are reused, so fields such as skilleTime and count are shared by
 * every PlayerBase driven through the same Player_Action.
 */
using UnityEngine;

public class Player_Action
{
    #region Func
    public class Death : State<PlayerBase>
    {
        /// <summary>
        /// Seconds since the death state began; reset to 0 when it reaches 5 so the shared instance
        /// starts over on its next use.
        /// </summary>
        private float delay;

        public override void Start(PlayerBase obj)
        {
            obj.Ani().SetBool("Death", true);

            if (obj.attack != null)
            {
                obj.attack.SetActiveOff();
            }

            // Only player indices below 1000 play a death voice. The clip name is entry 7 of that
            // player's soundName list with 1, 2 or 3 appended, since the integer Random.Range
            // excludes its upper bound.
            if (obj.playerStat.playerIndex < 1000)
            {
                SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[obj.playerStat.playerIndex].soundName[7]
                 + Random.Range(1, 4));
            }
        }

        public override void Update(PlayerBase obj)
        {
            delay += Time.deltaTime;
            // Keeps the dying player drifting down with the scroll speed every frame until it is
            // hidden.
            obj.MoveMent(Vector3.down * SingletonObj<InGameData>.instence.scrollSpeed);

            // After 5 seconds of accumulated delta time the player object is deactivated.
            if (delay >= 5)
            {
                delay = 0;
                obj.gameObject.SetActive(false);
            }
        }

        public override void End(PlayerBase obj)
        {
            // Clears the flag set in Start so the Death animator parameter does not stay true
            // after the state is left.
            obj.Ani().SetBool("Death", false);
        }
    }

    /// <summary>
    /// Instead of firing through attackTypesZip, this state periodically spawns a unit at the
    /// player through the character manager.
    /// </summary>
    public class CreateAttack : State<PlayerBase>
    {
        /// <summary>
        /// Cooldown in the same 60-per-second units as obj.skilleDelay, i.e. frames at 60 fps.
        /// </summary>
        private float skilleTime;

        public override void Start(PlayerBase obj)
        {
            // Cooldown = base attack delay × buff speed as a percentage × the skill's own delay
            // factor. Example: attackDelay 120, buffSpeed 100 and skill factor 1 give 120 × 1.0 ×
            // 1 = 120 units, two seconds of play; buffSpeed 50 halves it to one second.
            skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
        }

        public override void Update(PlayerBase obj)
        {
            // Scaling delta time by 60 makes skilleDelay count 60 per second, matching the units
            // of skilleTime.
            obj.skilleDelay += Time.deltaTime * 60;
            obj.SetGaugeBar(skilleTime, obj.skilleDelay);

            // Fires on the first frame in which skilleDelay is strictly past the cooldown.
            if (obj.skilleDelay >= skilleTime && obj.skilleDelay > skilleTime)
            {
                CreateUnit(obj);
                obj.skilleDelay = 0;
                // Recomputed after each spawn so changes to buffSpeed or the stats take effect on
                // the next cycle.
                skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;

                // The voice clip is entry 8 of the player's soundName list with 1 to 5 appended,
                // played only when GetSkilleCoolTime returns true.
                if (obj.GetSkilleCoolTime())
                {
                    SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[obj.playerStat.playerIndex].soundName[8]
                     + Random.Range(1, 6));
                }
            }
        }

        public override void End(PlayerBase obj)
        {
            base.End(obj);
        }

        private void CreateUnit(PlayerBase obj)
        {
            // Spawns at the player's current position with a random index from 1000 to 1014 (upper
            // bound excluded) and the tier mapped by GetTier.
            obj.GetCharManager().ActiveOnPlayer(Random.Range(1000, 1015), obj.transform.position, GetTier(obj.playerStat.myTier), true);
        }

        /// <summary>
        /// Maps the player's tier to a spawn tier: below 4 gives 1, 4–5 give 3, 6 gives 5, and 7 or
        /// more pass through unchanged, e.g. myTier 8 returns 8.
        /// </summary>
        private int GetTier(int num)
        {
            if (num < 4)
            {
                num = 1;
            }
            else if (num < 6)
            {
                num = 3;
            }
            else if (num < 7)
            {
                num = 5;
            }

            return num;
        }
    }

    /// <summary>
    /// Single-shot skill: each time the cooldown passes it fires once through attackTypesZip and
    /// restarts the timer from 0.
    /// </summary>
    public class StraightAttack : State<PlayerBase>
    {
        private float skilleTime;

        public override void Start(PlayerBase obj)
        {
            skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
        }

        public override void Update(PlayerBase obj)
        {
            obj.skilleDelay += Time.deltaTime * 60;
            obj.SetGaugeBar(skilleTime, obj.skilleDelay);

            if (obj.skilleDelay >= skilleTime && obj.skilleDelay > skilleTime)
            {
                obj.attackTypesZip.GetSkilleType(obj);
                obj.skilleDelay = 0;
                skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;

                if (obj.GetSkilleCoolTime())
                {
                    SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[obj.playerStat.playerIndex].soundName[8] 
                        + Random.Range(1, 6));

                }

                // Skills whose attackType is 0 set oneAttack after firing; other types leave it as
                // it was.
                if(obj.skilleStat.attackType == 0)
                {
                    obj.oneAttack = true;
                }
            }
        }

        public override void End(PlayerBase obj)
        {
            base.End(obj);
        }
    }

    /// <summary>
    /// Burst skill: after the cooldown it fires bulletCount shots spaced at least 12 units (0.2 s)
    /// apart, then clears the enemy target and starts a new cooldown.
    /// </summary>
    public class TargetAttack : State<PlayerBase>
    {
        /// <summary>
        /// Shots fired in the current burst; returns to 0 when the burst completes.
        /// </summary>
        private int count;
        private float skilleTime;

        public override void Start(PlayerBase obj)
        {
            skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
        }

        public override void Update(PlayerBase obj)
        {
            obj.skilleDelay += Time.deltaTime * 60;
            obj.SetGaugeBar(skilleTime, obj.skilleDelay);

            // The +12 margin applies to the first shot as well. Example with skilleTime 60 and
            // bulletCount 3: a shot fires once the delay passes 72, the delay is set back to 60
            // and must pass 72 again, and the third shot resets delay and count to 0.
            if (obj.skilleDelay >= skilleTime && obj.skilleDelay > skilleTime + 12)
            {
                obj.attackTypesZip.GetSkilleType(obj);
                // Setting the delay back to skilleTime rather than 0 leaves only the 12-unit gap
                // before the next shot of the same burst.
                obj.skilleDelay = skilleTime;
                count++;

                // A bulletCount of 0 or 1 ends the burst after its first shot.
                if (count >= obj.skilleStat.bulletCount)
                {
                    obj.attackTypesZip.OffEnemyTarget();
                    obj.skilleDelay = 0;
                    count = 0;
                    skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;

                    if (obj.GetSkilleCoolTime())
                    {
                        SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[obj.playerStat.playerIndex].soundName[8]
                         + Random.Range(1, 6));
                    }
                }

                if (obj.skilleStat.attackType == 0)
                {
                    obj.oneAttack = true;
                }
            }
        }

        public override void End(PlayerBase obj)
        {
            base.End(obj);
        }
    }

    /// <summary>
    /// Waits for the previous skill object to disappear before counting toward the next cast.
    /// </summary>
    public class StayAttack : State<PlayerBase>
    {
        private float skilleTime;

        public override void Start(PlayerBase obj)
        {
            skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
        }

        public override void Update(PlayerBase obj)
        {
            // The gauge is still updated while the timer is paused.
            obj.SetGaugeBar(skilleTime, obj.skilleDelay);

            // Delay accumulates only when obj.skille is null or inactive in the hierarchy, so a
            // cast still in play holds the cooldown at its current value.
            if (obj.skille == null || !obj.skille.gameObject.activeInHierarchy)
            {
                obj.skilleDelay += Time.deltaTime * 60;

                // Here reaching skilleTime exactly is enough; there is no strict-greater or margin
                // test.
                if (obj.skilleDelay >= skilleTime)
                {
                    obj.attackTypesZip.GetSkilleType(obj);
                    obj.skilleDelay = 0;
                    skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;

                    if (obj.GetSkilleCoolTime())
                    {
                        SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[obj.playerStat.playerIndex].soundName[8]
                          + Random.Range(1, 6));
                    }
                }
            }
        }

        public override void End(PlayerBase obj)
        {
            base.End(obj);
        }
    }

    /// <summary>
    /// Burst like TargetAttack, but with a 6-unit (0.1 s) gap between shots and without clearing
    /// the enemy target at the end.
    /// </summary>
    public class ContinueAttack : State<PlayerBase>
    {
        private int count;
        private float skilleTime;

        public override void Start(PlayerBase obj)
        {
            skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
        }

        public override void Update(PlayerBase obj)
        {
            obj.skilleDelay += Time.deltaTime * 60;
            obj.SetGaugeBar(skilleTime, obj.skilleDelay);

            // Example with skilleTime 30 and bulletCount 2: the first shot needs a delay above 36;
            // the delay is then set to 30, so the second shot needs another 6-plus units, after
            // which the burst resets.
            if (obj.skilleDelay >= skilleTime && obj.skilleDelay > skilleTime + 6)
            {
                obj.attackTypesZip.GetSkilleType(obj);
                obj.skilleDelay = skilleTime;
                count++;

                if (count >= obj.skilleStat.bulletCount)
                {
                    obj.skilleDelay = 0;
                    count = 0;
                    skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;

                    if (obj.GetSkilleCoolTime())
                    {
                        SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[obj.playerStat.playerIndex].soundName[8] 
                         + Random.Range(1, 6));
                    }
                }

                if (obj.skilleStat.attackType == 0)
                {
                    obj.oneAttack = true;
                }
            }
        }

        public override void End(PlayerBase obj)
        {
            base.End(obj);
        }
    }

    /// <summary>
    /// Fires once per cooldown, with the same timing as StraightAttack.
    /// </summary>
    public class MeteorAttack : State<PlayerBase>
    {
        private float skilleTime;

        public override void Start(PlayerBase obj)
        {
            skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
        }

        public override void Update(PlayerBase obj)
        {
            obj.skilleDelay += Time.deltaTime * 60;
            obj.SetGaugeBar(skilleTime, obj.skilleDelay);

            if (obj.skilleDelay >= skilleTime && obj.skilleDelay > skilleTime)
            {
                obj.attackTypesZip.GetSkilleType(obj);
                obj.skilleDelay = 0;
                skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;

                if (obj.GetSkilleCoolTime())
                {
                    SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[obj.playerStat.playerIndex].soundName[8] 
                     + Random.Range(1, 6));
                }

                if (obj.skilleStat.attackType == 0)
                {
                    obj.oneAttack = true;
                }
            }
        }

        public override void End(PlayerBase obj)
        {
            base.End(obj);
        }
    }

    /// <summary>
    /// Same single-shot timing as StraightAttack; GetState returns this state for skill type 0.
    /// </summary>
    public class OnceAttack : State<PlayerBase>
    {
        private float skilleTime;

        public override void Start(PlayerBase obj)
        {
            skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
        }

        public override void Update(PlayerBase obj)
        {
            obj.skilleDelay += Time.deltaTime * 60;
            obj.SetGaugeBar(skilleTime, obj.skilleDelay);

            if (obj.skilleDelay >= skilleTime && obj.skilleDelay > skilleTime)
            {
                obj.attackTypesZip.GetSkilleType(obj);
                obj.skilleDelay = 0;

                if (obj.GetSkilleCoolTime())
                {
                    SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[obj.playerStat.playerIndex].soundName[8] 
                     + Random.Range(1, 6));
                }
                skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;

                if (obj.skilleStat.attackType == 0)
                {
                    obj.oneAttack = true;
                }
            }
        }

        public override void End(PlayerBase obj)
        {
            base.End(obj);
        }
    }

    /// <summary>
    /// Burst of bulletCount shots with a 6-unit gap, clearing the enemy target when the burst ends.
    /// </summary>
    public class RainingAttack : State<PlayerBase>
    {
        private int count;
        private float skilleTime;

        public override void Start(PlayerBase obj)
        {
            skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
        }

        public override void Update(PlayerBase obj)
        {
            obj.skilleDelay += Time.deltaTime * 60;
            obj.SetGaugeBar(skilleTime, obj.skilleDelay);

            if (obj.skilleDelay >= skilleTime && obj.skilleDelay > skilleTime + 6)
            {
                obj.attackTypesZip.GetSkilleType(obj);
                obj.skilleDelay = skilleTime;
                count++;

                if (count >= obj.skilleStat.bulletCount)
                {
                    obj.attackTypesZip.OffEnemyTarget();
                    obj.skilleDelay = 0;
                    count = 0;

                    if (obj.GetSkilleCoolTime())
                    {
                        SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[obj.playerStat.playerIndex].soundName[8]
                         + Random.Range(1, 6));
                    }
                    skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
                }

                if (obj.skilleStat.attackType == 0)
                {
                    obj.oneAttack = true;
                }
            }
        }

        public override void End(PlayerBase obj)
        {
            base.End(obj);
        }
    }

    /// <summary>
    /// Same burst timing and target clearing as RainingAttack.
    /// </summary>
    public class PenetrateLaser : State<PlayerBase>
    {
        private int count;
        private float skilleTime;

        public override void Start(PlayerBase obj)
        {
            skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
        }

        public override void Update(PlayerBase obj)
        {
            obj.skilleDelay += Time.deltaTime * 60;
            obj.SetGaugeBar(skilleTime, obj.skilleDelay);

            if (obj.skilleDelay >= skilleTime && obj.skilleDelay > skilleTime + 6)
            {
                obj.attackTypesZip.GetSkilleType(obj);
                obj.skilleDelay = skilleTime;
                count++;

                if (count >= obj.skilleStat.bulletCount)
                {
                    obj.attackTypesZip.OffEnemyTarget();
                    obj.skilleDelay = 0;
                    count = 0;

                    if (obj.GetSkilleCoolTime())
                    {
                        SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[obj.playerStat.playerIndex].soundName[8]
                          + Random.Range(1, 6));
                    }
                    skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
                }

                if (obj.skilleStat.attackType == 0)
                {
                    obj.oneAttack = true;
                }
            }
        }

        public override void End(PlayerBase obj)
        {
            base.End(obj);
        }
    }

    /// <summary>
    /// Shield skill: the cooldown runs only while obj.shieldCount is 0, and casting sets it to 1.
    /// The next cast therefore waits until something else brings the count back to 0.
    /// </summary>
    public class ChimoShield : State<PlayerBase>
    {
        private float skilleTime;

        public override void Start(PlayerBase obj)
        {
            skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
        }

        public override void Update(PlayerBase obj)
        {
            obj.SetGaugeBar(skilleTime, obj.skilleDelay);

            if (obj.shieldCount == 0)
            {
                obj.skilleDelay += Time.deltaTime * 60;

                // The 6-unit margin means the cast happens just over 0.1 s after skilleDelay
                // reaches skilleTime.
                if (obj.skilleDelay >= skilleTime && obj.skilleDelay > skilleTime + 6)
                {
                    obj.attackTypesZip.GetSkilleType(obj);
                    obj.skilleDelay = 0;

                    if (obj.GetSkilleCoolTime())
                    {
                        SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[obj.playerStat.playerIndex].soundName[8] 
                        + Random.Range(1, 6));
                    }
                    skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;

                    if (obj.shieldCount == 0)
                        obj.shieldCount = 1;
                }
            }
        }

        public override void End(PlayerBase obj)
        {
            base.End(obj);
        }
    }

    /// <summary>
    /// Single shot per cooldown with a 6-unit margin past skilleTime; it does not touch oneAttack.
    /// </summary>
    public class FoxFire : State<PlayerBase>
    {
        private float skilleTime;

        public override void Start(PlayerBase obj)
        {
            skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
        }

        public override void Update(PlayerBase obj)
        {
            obj.skilleDelay += Time.deltaTime * 60;
            obj.SetGaugeBar(skilleTime, obj.skilleDelay);

            if (obj.skilleDelay >= skilleTime && obj.skilleDelay > skilleTime + 6)
            {
                obj.attackTypesZip.GetSkilleType(obj);
                obj.skilleDelay = 0;

                if (obj.GetSkilleCoolTime())
                {
                    SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[obj.playerStat.playerIndex].soundName[8]
                     + Random.Range(1, 6));
                }
                skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
            }
        }

        public override void End(PlayerBase obj)
        {
            base.End(obj);
        }
    }

    /// <summary>
    /// Same timing as FoxFire; GetState also falls back to this state for any skill type without
    /// its own branch.
    /// </summary>
    public class Magnetic : State<PlayerBase>
    {
        private float skilleTime;

        public override void Start(PlayerBase obj)
        {
            skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
        }

        public override void Update(PlayerBase obj)
        {
            obj.skilleDelay += Time.deltaTime * 60;
            obj.SetGaugeBar(skilleTime, obj.skilleDelay);

            if (obj.skilleDelay >= skilleTime && obj.skilleDelay > skilleTime + 6)
            {
                obj.attackTypesZip.GetSkilleType(obj);
                obj.skilleDelay = 0;

                if (obj.GetSkilleCoolTime())
                {
                    SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[obj.playerStat.playerIndex].soundName[8]
                     + Random.Range(1, 6));
                }
                skilleTime = obj.playerStat.attackDelay * (obj.Buff().buffSpeed * 0.01f) * obj.skilleStat.attackDelay;
            }
        }

        public override void End(PlayerBase obj)
        {
            base.End(obj);
        }
    }
    #endregion

    /// <summary>
    /// One instance per state, created in the constructor; the getters below always return that
    /// same object.
    /// </summary>
    private CreateAttack createAttack;
    private StraightAttack straightAttack;
    private TargetAttack targetAttack;
    private StayAttack stayAttack;
    private MeteorAttack meteorAttack;
    private ContinueAttack continueAttack;
    private OnceAttack onceAttack;
    private RainingAttack rainingAttack;
    private PenetrateLaser penetrateLaser;
    private ChimoShield chimoShield;
    private FoxFire foxFire;
    private Magnetic magnetic;
    private Death death;

    public Player_Action()
    {
        createAttack = new CreateAttack();
        straightAttack = new StraightAttack();
        stayAttack = new StayAttack();
        meteorAttack = new MeteorAttack();
        continueAttack = new ContinueAttack();
        targetAttack = new TargetAttack();
        onceAttack = new OnceAttack();
        rainingAttack = new RainingAttack();
        penetrateLaser = new PenetrateLaser();
        chimoShield = new ChimoShield();
        foxFire = new FoxFire();
        death = new Death();
        magnetic = new Magnetic();
    }

    public Death DEATH()
    {
        return death;
    }

    public CreateAttack CREATEATTACK()
    {
        return createAttack;
    }

    public StraightAttack STRAIGHATTACK()
    {
        return straightAttack;
    }

    public StayAttack STAYATTACK()
    {
        return stayAttack;
    }

    public MeteorAttack METEORATTACK()
    {
        return meteorAttack;
    }

    public ContinueAttack CONTINUEATTACK()
    {
        return continueAttack;
    }

    public TargetAttack TARGETATTACK()
    {
        return targetAttack;
    }

    public OnceAttack ONCEATTACK()
    {
        return onceAttack;
    }

    public RainingAttack RAININGATTACK()
    {
        return rainingAttack;
    }

    public PenetrateLaser PENETRATELASER()
    {
        return penetrateLaser;
    }

    public ChimoShield CHIMOSHILED()
    {
        return chimoShield;
    }

    public FoxFire FOXFIRE()
    {
        return foxFire;
    }

    public Magnetic MAGNETIC()
    {
        return magnetic;
    }

    /// <summary>
    /// Maps a skill type number to its state: -1 is Death, and every value without its own branch,
    /// including 20, falls through to Magnetic, so the result is never null. Several numbers share
    /// a state, e.g. 3, 6, 8, 10 and 16 all give TargetAttack.
    /// </summary>
    public State<PlayerBase> GetState(int num)
    {
        State<PlayerBase> retState = null;

        if (num == -1)
        {
            retState = DEATH();

        }
        else if (num == 2 || num == 5 ||
                 num == 7 || num == 12)
        {
            retState = STRAIGHATTACK();
        }

        else if (num == 3 || num == 6 ||
            num == 8 || num == 10 ||
            num == 16)
        {
            retState = TARGETATTACK();
        }

        else if (num == 9 || num == 11)
        {
            retState = METEORATTACK();
        }
        else if (num == 4)
        {
            retState = CONTINUEATTACK();
        }
        else if (num == 14 || num == 19)
        {
            retState = STAYATTACK();
        }
        else if(num == 0)
        {
            retState = ONCEATTACK();
        }
        else if (num == 13)
        {
            retState = CREATEATTACK();
        }
        else if (num == 1)
        {
            retState = RAININGATTACK();
        }
        else if (num == 15)
        {
            retState = PENETRATELASER();
        }
        else if (num == 17)
        {
            retState = CHIMOSHILED();
        }
        else if (num == 18)
        {
            retState = FOXFIRE();
        }
        else if (num == 20)
        {
            retState = MAGNETIC();
        }
        else
        {
            retState = MAGNETIC();
        }

        return retState;
    }
}
