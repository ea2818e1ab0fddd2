/*
 * Serializable data records for units, enemies, skills, user progress, goods, display entries and
 * quests; they hold plain fields and do almost no work of their own. BaseData carries the bullet
 * and attack settings that player, enemy and skill stats inherit, and PlayerAttackTypes reads
 * those settings when it builds projectiles. BaseVec2Int is a small integer pair with
 * component-wise operators, and UserInfo flattens its position into a single index with a row
 * width of 20.
 */
using System.Collections.Generic;
using UnityEngine;

    [System.Serializable]
    public class BaseData
    {
        public AttackKind attackKind;
        public float attackDelay;
        public int bulletImageType;
        /// <summary>
        /// Stored as a raw length; PlayerAttackTypes multiplies it by 0.01 to get world units when
        /// aiming, so 300 means 3 units.
        /// </summary>
        public float bulletLength;
        public float bulletSpeed;
        public int bulletEffectImageDestroy;
        public int bulletEffectImageDamage;
    }

    [System.Serializable]
    public class PlayerStat : BaseData
    {
        public int playerIndex;
        /// <summary>
        /// Base damage before scaling; PlayerAttackTypes multiplies it by buffDamage as a percent,
        /// and for skills also by the skill's own attackDamage.
        /// </summary>
        public float attackDamage;
        public float knockBack;
        public int attackType;     // 유닛의 공격 타입
        /// <summary>
        /// PlayerAttackTypes uses this as an index into its per-tier override controller arrays, so
        /// it must stay within their length.
        /// </summary>
        public int myTier;
        public Vector3 attackPosition;
        public int useAbleAttItemIndex;
        public int useAbleDefItemIndex;
        public int myItemAttUseIndex;
        public int myItemDefUseIndex;
        public bool metallurgy;
        public ShieldType shieldType;
        /// <summary>
        /// Starts as a three-slot array; serialized data can replace it with one of another length.
        /// </summary>
        public int[] skilles = new int[3];
    }

    [System.Serializable]
    public class PlayerInfos : BaseData
    {
        /// <summary>
        /// Also inherits BaseData, so the container carries one set of base fields besides the
        /// list.
        /// </summary>
        public List<PlayerStat> playerStats;
    }
    [System.Serializable]
    public class EnemyStat : BaseData
    {
        public int enemyIndex;
        public EnemyType enemyType;
        public bool bossCheck;
        public float hp;
        public int ratio;
        /// <summary>
        /// Both attack arrays start with three slots each; serialized data can replace them.
        /// </summary>
        public int[] attackType = new int[3];
        public int[] attackOp = new int[3];
        public bool flyUse;
        public MoveType moveType;
        public float sideSpeed;
        public int sideRange;
        public float forwardSpeed;
        public ShieldType shieldType;
        public int reward;
        public int item;
        public int colSize;
    }

    [System.Serializable]
    public class SkilleStat : BaseData
    {
        public int skilleIndex;
        public int bulletCount;
        /// <summary>
        /// Used as multipliers on the owning player's stats rather than as absolute values;
        /// bulletSpeed, bulletLength and knockBack are treated the same way.
        /// </summary>
        public float attackDamage;
        public float knockBack;
        public int attackType;     // 유닛의 공격 타입
    }





    [System.Serializable]
    public class UnitInfo
    {
        public int unitIndex;
        public int tier;
        public int lv;
        public int swordItemIndex;
        public int armorItemIndex;
        public bool metallurgy;
        public float exp;
        public int cotinueGameCount;
        public bool ownCheck;
        public bool useGame;
        public int thisEnterGame;
    }

    [System.Serializable]
    public class BaseVec2Int
    {
        public int x; // 자료구조 유저의 x 좌표
        public int y; // 자료구조 유저의 Y 좌표

        /// <summary>
        /// Parameterless constructor, used by the field initializer in UserInfo, starting at (0,0).
        /// </summary>
        public BaseVec2Int()
        {
            x = 0;
            y = 0;
        }
        /// <summary>
        /// Private so that only the operators below build pairs from values; outside code uses Set
        /// to change one.
        /// </summary>
        private BaseVec2Int(int _x, int _y)
        {
            x = _x;
            y = _y;
        }

        /// <summary>
        /// Unary plus returns the same instance, not a copy, so changes made through the result
        /// also change a.
        /// </summary>
        public static BaseVec2Int operator +(BaseVec2Int a)
        {
            return a;
        }

        /// <summary>
        /// Each binary operator builds a new instance and leaves both operands unchanged, for
        /// example (2,3)+(1,4) gives (3,7).
        /// </summary>
        public static BaseVec2Int operator +(BaseVec2Int a, BaseVec2Int b)
        {
            return new BaseVec2Int(a.x + b.x, a.y + b.y);
        }

        public static BaseVec2Int operator -(BaseVec2Int a, BaseVec2Int b)
        {
            return new BaseVec2Int(a.x - b.x, a.y - b.y);
        }

        /// <summary>
        /// With a Unity Vector2Int on the left the result is a Vector2Int, for example (5,5)-(2,1)
        /// gives (3,4).
        /// </summary>
        public static Vector2Int operator -(Vector2Int a, BaseVec2Int b)
        {
            return new Vector2Int(a.x - b.x, a.y - b.y);
        }

        /// <summary>
        /// Component-wise product, not a dot product: (2,3)*(4,5) gives (8,15).
        /// </summary>
        public static BaseVec2Int operator *(BaseVec2Int a, BaseVec2Int b)
        {
            return new BaseVec2Int(a.x * b.x, a.y * b.y);
        }

        public void Set(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    [System.Serializable]
    public class UserInfo
    {
        public List<int> myOwnUnit = new List<int>(); // 유저가 소유한 유닛 정보. 부활할 확률을 계산한다
        public int lv; // 유저의 레벨
        public float exp; // 유저의 경험치 획득 
        public int moveAbleDis; // 유저가 이동할 수 있는 거리
        public BaseVec2Int userPosition = new BaseVec2Int(); // 클래스 BaseVec2Int 이용 x,y 좌표로 구성
        public int myOwnItemCount;

    /// <summary>
    /// Flattens the position row by row, 20 cells per row: (3,2) gives 3+40=43; distinct positions
    /// give distinct indices only while x stays in 0..19.
    /// </summary>
    public int GetUserPosition()
    {
        return userPosition.x + (userPosition.y * 20);
    }
    }

    [System.Serializable]
    public class Goods
    {
        public float gold;
        /// <summary>
        /// Five material counts by default.
        /// </summary>
        public int[] materials = new int[5];
    }


[System.Serializable]
public class ShowInfos
{
    public int type;
    public int value;
    public int arrNumber;
    public int unitNumber;
    public bool checkQuest;

    /// <summary>
    /// checkQuest defaults to false when callers omit it.
    /// </summary>
    public ShowInfos(int _type, int _value, int _arrNumber, int _unitNumber, bool _checkQuest = false)
    {
        type = _type;
        value = _value;
        arrNumber = _arrNumber;
        unitNumber = _unitNumber;
        checkQuest = _checkQuest;
    }
}

[System.Serializable]
public class Quest // 둘러보기 이동하다 발견할 수 있는 스토리 이벤트 퀘스트, 퀘스트 조건 관련이라서 둘이 하나로 묶었다
{
    public int questNumber; // 퀘스트 번호
    public int questPositionArr; // 퀘스트를 시작할 수 있는 위치번호
    public int questLifeCount; // 퀘스트 가능 시간일까
    public bool questDel; // 퀘스트 진행 가능 여부
    /// <summary>
    /// The later members count up implicitly from 6, giving DUNGEON 7, BLOCKSMITH 8 and ABLE_ALL 9.
    /// </summary>
    public enum QuestGroundState { VILEAGE = 6, DUNGEON, BLOCKSMITH, ABLE_ALL } // groundType values above the FiledIndex values 0..5

    public Quest(int _questNumber, int _questPositionArr, int _questLifeCount)
    {
        questNumber = _questNumber;
        questPositionArr = _questPositionArr;
        questLifeCount = _questLifeCount;
    }
}
