//层name
public enum LayerName
{
    /// <summary>
    /// These are layer indices. Unity keeps 0 to 7 for built-in layers, so these must match the
    /// project's user layers. As a mask, 1 &lt;&lt; (int)Enemy is 512.
    /// </summary>
    Player = 8,
    Enemy = 9,
}

public enum ItemType
{
    Sword,
    Armor,
}

//pt区分
[System.Serializable]
public struct FomationData
{
    /// <summary>
    /// Each element pairs a position with a wait time. [System.Serializable] lets Unity serialize
    /// the array.
    /// </summary>
    public FomationElement[] fomationDatas;
}

[System.Serializable]
public struct FomationElement
{
    public UnityEngine.Vector3 fomationPts;
    public float waitTime;
}

//item区分
public enum Items
{
    /// <summary>
    /// Weapons take 0 to 21 and armors 22 to 24. Inserting a member renumbers everything after it.
    /// </summary>
    ArthurSword,            //亚瑟的剑(物理)
    IrisBow,                //伊莉丝的弓(远程)
    MeilinStaff,            //美琳的杖(魔法)
    TristanSpear,           //特里斯坦的矛(远程)
    PrisillaBow,            //普里西拉的弓(远程)
    LuwisCrossbow,          //卢维斯的弩(远程)
    TheodoreLute,           //西奥多的鲁特琴(魔法)
    PeterStaff,             //彼得杖(魔法)
    HubertSwordShield,      //雨伯的剑&盾(物理)
    LeahStaff,              //莉亚的杖(魔法)
    ZeekTwohandedSword,     //齐克的双手剑(物理)
    FerdaStaff,             //芙达的杖(魔法)
    SetiaStaff,             //塞蒂亚的杖(魔法)
    WinasetStaff,           //维纳塞特的杖(魔法)
    HectorMorningstar,      //贺托的晨星(物理)
    KuonTamaMike,   //久远珠的扩音器
    HimekuriKnuckle,//姬栗的拳刃
    AmaneMomoPeach, //阿玛音桃的桃子大炮
    AmamaniaCharm,  //天海幼命的护身符
    BaykkoHammer,   //白虎的锤子
    RonaMachine,    //Rona的机器
    KokonoeBrush,   //梯藏的画笔

    ClothArmor,             //布制盔甲
    LeatherArmor,           //皮盔甲
    PlateArmor,             //板金盔甲
    /// <summary>
    /// End equals the member count, 25, so it has to stay last.
    /// </summary>
    End,
}

// 攻击种类
public enum AttackKind
{
    None,
    Ranged,
    Physical,
    Magical,
    Invincibility,
    Shield,
    OneTime,
    Not,
    Ghost,
}

// 动作类型
internal enum MoveAction
{
    Move,       // 移动
    KnockBack,  // 击飞
}

// 移动类型（Enemy的移动类型）
public enum MoveType
{
    None,
    Straight,     // 直线
    Side,         // 横移
    Target        // 追踪
}

// 状态类型
public enum EnemyState
{
    Idle,       // 대기
    Attack,     // 攻击
    Die,        // 死亡
    Freezing,   // 冰冻
    /// <summary>
    /// EnemyState.Rush is 4 while EnemyAttackType.Rush is 9. The shared name does not mean a shared
    /// value.
    /// </summary>
    Rush,       // 一排猛冲
}

// 敌人的类型初始化
public enum EnemyType
{
    /// <summary>
    /// None is 0, the value an unset field of this type holds.
    /// </summary>
    None,
    Slime,      // 粘人(史莱姆)
    Goblin,     // 哥布林
    Orc,        // 大肚子(兽人脂肪多)
    Troll,      // 트롤
    Elf,        // 妖精
    Harpy,      // 鹰身女妖
    Golem,      // 阿拉丁
    Etc,        // 红魔馆
}

// 攻击类型区分
internal enum EnemyAttackType
{
    None,                   // 아무것도 아님
    Straight,               // 直线发射(Make)
    target,                 // 追踪发射
    StraightPiercing,       // 直线发射(不使用Make的方法)
    Way3,                   // 3方位发射
    Way5,                   // 5方位发射
    ContinueShot,           // 连续发射
    Breath,                 // 吐息
    FireRoad,               // 火路
    Rush,                   // 一排猛冲
    PiercingRush,           // 一排贯穿猛冲
    MirrorAttack,           // 反射攻击
    /// <summary>
    /// The explicit 13 leaves 12 unassigned after MirrorAttack at 11. RonaBoss2 and RonaBoss3
    /// follow as 14 and 15.
    /// </summary>
    RonaBoss1 = 13,            // 饼干
    RonaBoss2,              // 巴纳帕
    RonaBoss3,              // Mirror
}

// 效果的附加
internal enum EffectETC
{
    Stuck,              // 粘住
    Arrow,              // 弓的减免
    Sword,              // 剑的减免
    Magic,              // 魔法的减免
    Invincibility,      // 无敌
}

// 플레이어 공격 타입 구분(enum)
internal enum PlayerAttackType
{
    None,               // 아무것도 아님
    Straight,           // 直线发射(Maker用法)
    Freezing,           // 冰冻
    Splash,             // 飞溅
    Piercing,           // 贯穿
    Way3,               // 3方位发射
    Meteor,             // 陨石（大范围）
    TwoHand,            // 弓箭手双手剑的举动（大范围）
    Shield,             // 防御
    SpeedBuffe,         // 加速的buffe
    LengthBuffe,        // 射程距离buffe
    DamageBuffe,        // 伤害加成buffe
    SpeedLengBuffe,     // 速度，射程加成buffe
    FireHole,           // 带有火洞的攻击
    Pursuit,            // 追踪
    DelayAttack,        // 延时投掷
    WaitAttack,         // 等待投掷
    ChangeAttack,       // 改变段位
}

// 스킬 발동 공격 타입
internal enum SkilleAttackType
{
    None,                   // 아무것도 아님
    OneShot,                // 一击即可发射
    Meteor,                 // 落陨石
    Straight,               // 直线发射
    Target,                 // 目标追踪
    CreateUnit,             // 创造单位并附魂的技能（龙卷风）
    WayShot,                // 3方位发射
    AbreastShot,            // 并列发射（并列，4发）
    RainingShot,            // 降雨
    ShiledAttack,           // 对敌发动时，射速增加的攻击
    CircleAttack,           // 圆月战术攻击
    RushAttack,             // 改善猛攻的攻击
    Magnetic,               // 磁石（引力）攻击
    PaintTank,              // 喷射图桶攻击
    PaintTankBoom,          // 图桶炸弹攻击
}

// 护盾形状减免类型区分(photoshop中直接进行形态上的控制)
public enum ShieldType
{
    /// <summary>
    /// Arrow, Sword, Magic and Invincibility are 1 to 4, the same values as in EffectETC. Value 0
    /// is None here but Stuck there.
    /// </summary>
    None,                   // 아무것도 아님
    Arrow,                  // 对弓的减免
    Sword,                  // 剑的减免
    Magic,                  // 对魔法的减免
    Invincibility,          // 完全无敌
}
//=============================================================

// 퀘스트 진행 상태
public enum QuestState
{
    /// <summary>
    /// QuestUnlock is 0, so it is what an unset field reads as. The other states are 1 to 4.
    /// </summary>
    QuestUnlock = 0,               //퀘스트가 열려있지만 아직 조건 만족을 못한 상태
    BeforAcceptance,                //퀘스트가 열려 있는데 수락을 안한 상태
    Accept,                         //퀘스트 수락한 상태
    Clear,                          //퀘스트를 완료한 상태
    Fail,                           //퀘스트를 실패한 상태
}

// 퀘스트의 종류
internal enum ClearKind
{
    Boss_Kill,              //보스를 n마리 토벌
    Street,                 //밤거리에서 n분 버티기
    Total_Kill,             //n마리 토벌
    Gold_income,            //골드를 n원 벌기
    Iron_Collection,        //철n 채집
    Leather_Collection,     //가죽n 채집
    Cloth_Collection,       //천n 획득
    Tree_Collection,        //나무n 채집
    Jewelry_Collection,     //주얼리n 채집
    Number_of_rescued_Colleagues,  //구출한 동료 n명
    Npc_rescue,             //npc구출
    Princess_rescue,        //공주구출
    escort,                 //상단을 호송
    village_defense = 12,   //마을 방어 (same slot as escort: clearConditions has 13 slots)
}

//主观任务的排列(Quest.xml)
internal enum QuestName
{
    /// <summary>
    /// Values follow declaration order from 0. Inserting or reordering a member shifts every later
    /// value.
    /// </summary>
    Meilin_Recruitment_Quest,                       // 美琳加入任务
    Tristan_recruitment_quest,                      // 特里斯坦加入任务
    Priscilla_recruitment_quest,                    // 普里西拉加入任务
    Lewis_recruitment_quest,                        // 刘易斯加入任务
    Theodor_Recruitment_Quest,                      // 迪奥多加入任务
    Peter_recruitment_quest,                        // 彼得加入任务
    Hubert_recruitment_quest,                       // 雨伯加入任务
    Leah_recruitment_quest,                         // 莉亚加入任务
    Zeke_recruitment_quest,                         // 齐克加入任务
    Perda_Recruitment_Quest,                        // 芙达加入任务
    Setia_recruitment_quest,                        // 塞蒂亚加入任务
    Winner_Set_Recruitment_Quest,                   // 温赛特加入任务
    Hector_recruitment_quest,                       // hector加入任务
    Subdue_King_Slime,                              // 史莱姆王讨伐任务
    Subdue_Goblin_Chiefs,                           // 哥布林族长讨伐任务
    Queen_Slime_Hunt,                               // 史莱姆女皇讨伐任务
    Subdue_Sniper_Goblin,                           // 狙击哥布林讨伐任务
    Subdue_Heroic_Orcs,                             // 勇士兽人讨伐任务
    Double_Sword_Goblin_Subjugation,                // 两刀哥布林讨伐任务
    Subdue_Giant_Orc,                               // 巨大兽人讨伐任务
    Subdue_the_night_elf,                           // 夜族长讨伐任务
    Subdue_Mud_Golem,                               // 阿拉丁讨伐任务
    Subdue_Cyclops,                                 // 独眼巨人讨伐任务
    Ogre,                                           // 卡普拉讨伐任务
    Berserker_Oak,                                  // 狂怒的橡树讨伐任务
    Troll_Chief,                                    // 巨魔族长讨伐任务
    Dark_Elf_Female_Warrior,                        // 黑妖族女战士讨伐任务
    Giant_harpy,                                    // 鹰身女妖女妖长讨伐任务
    Wood_Golem,                                     // 树木阿拉丁讨伐任务
    Golden_goblin,                                  // 黄金哥布林讨伐任务
    Orc_Chief,                                      // 兽人族长讨伐任务
    Tropical_Harpy,                                 // 原始鹰身女妖讨伐任务
    Lava_Golem,                                     // 火焰阿拉丁讨伐任务
    Minotaur,                                       // 牛头人讨伐任务
    Stone_Ogre,                                     // 岩石卡普拉讨伐任务
    King_of_Elves,                                  // 精灵王讨伐任务
    Golem,                                          // 阿拉丁&esmeralda讨伐任务
    King_cyclops,                                   // 巨人王讨伐任务
    Gargoyle,                                       // 蝠精躯讨伐任务
    Dragon,                                         // 火龙讨伐任务
    Slime_hunting,                                  // 各种果冻狩猎(史莱姆王&女皇)
    Goblin_hunting,                                 // 哥布林狩猎(族长&狙击手)
    Orc_hunting,                                    // 兽人狩猎(勇士&猛士)
    Elf_containment,                                // 精灵(夜&黑妖)抑制
    Troll_hunting,                                  // 巨魔狩猎(族长)
    Escort_a_junior_merchant_1000,                  // 护送初级商人1000级任务
    Dungeon_Exploration_1,                          // 地下城探索任务
    Rescue_villager,                                // 救出村民
    Subdue_slime_dwellings,                         // 讨伐史莱姆巢
    Subdue_Goblin_Garrison,                         // 讨伐哥布林驻屯地
    Subdue_the_Orc_Garrison,                        // 讨伐兽人驻屯地
    Subdue_Ttol_Garrison,                           // 讨伐巨魔驻屯地
    Subdue_the_elf_garrison,                        // 讨伐精灵驻屯地
    Intermediate_merchant_escort_,                  // #中級の商人護送#
    Dungeon_Exploration_2,                          // 地下城探索任务2
    Princess_rescue,                                // 救出公主任务
    Ratio_Boss_400_800_DoubleSword_Goblin,          // 双刀哥布林讨伐任务
    Ratio_Boss_400_800_Big_Orc,                     // 巨大兽人讨伐任务
    Ratio_Boss_400_800_Night_Elf,                   // 夜族长讨伐任务
    Ratio_Boss_800_2000_Ogre,                       // 卡普拉讨伐任务
    Ratio_Boss_800_2000_Berserker_Ogre,             // 狂怒的橡树讨伐任务
    Ratio_Boss_800_2000_Giant_harpy,                // 巨大鹰身女妖讨伐任务
    Ratio_Boss_2000_3600_Orc_Chief,                 // 兽人族长讨伐任务
    Ratio_Boss_2000_3600_Lava_Golem,                // 火焰阿拉丁讨伐任务
    Ratio_Boss_2000_3600_Stone_Ogre,                // 岩石卡普拉讨伐任务
    Escort_a_senior_merchant_,                      // 上级商人护送任务
    Advanced_Dungeon_Exploration,                   // 高级地下城探索任务
    Mineral_gathering,                              // 矿石收集
    Tree_gathering,                                 // 木头收集
    Leather_gathering,                              // 皮革采集
    Cloth_gathering,                                // 布料采集
    Jewelry_collection,                             // 宝饰品采集
    QuonTama_Recruitment_Quest,                     //久远珠加入任务
    HimekumaRibon_Recruitment_Quest,                //姬栗加入任务
    QuonTama_Quest1,                                //久远珠使用的武器相关任务
    HimekumaRibon_Quest1,                           //姬栗使用的武器相关任务
    AmaneMomo_Recruitment_Quest,                    //阿玛音桃加入任务
    AmaneMomo_Quest1,                               //阿玛音桃使用的武器相关任务
    AmamaNia_Recruitment_Quest,                     //天海幼命加入任务
    AmamaNia_Quest1,                                //天海幼命使用的武器相关任务
    ByakkoAkine_Recruitment_Quest,                  //白虎加入任务
    ByakkoAkine_Quest1,                             //白虎使用的武器相关任务
    Rona_Recruitment_Quest,                         //Rona加入任务
    Rona_Quest1,                                    //Rona使用的武器相关任务
    KokonoeYukari_Recruitment_Quest,                //梯藏
    KokonoeYukari_Quest1,                           //梯藏

    /// <summary>
    /// End is 86, the count of the quests above it.
    /// </summary>
    End,
}

internal enum TrainingName
{
    MoveDis,                                        //이동거리
    ProductionProbablilty,                          //생산확률
    ComposeProbability,                              //합성확률
    BlackSmithLv,                                   //제작 가능 레벨
    RescueUnitgentime,                              //구조 유닛 modp
    PlusEnterHeroUnit,                              //한 판에 들어가는 유닛 수
    SideMoveSpeed,                                  //측면 이동 스피드
    DashGuage,                                      //Dash의 한번에 이동하는 거리
    EnemyReward,                                    //몬스터 해치웠을때 보상
}

//该表示类用于保存用户数据
public enum SaveKind
{
    /// <summary>
    /// The User block fills 0 to 6, and 7 to 9 are free.
    /// </summary>
    UserLevel,                      // 유저 레벨
    UserExp,                        // 유저 경험치

    UserPosition,                   // 유저 마지막 위치
    UserOwnCount,                   // 유저가 보유중인 캐릭터 수
    UserOwnNumber,                  // 유저가 보유중인 캐릭터 번호


    UserGold,                       // 유저의 보유중인 게임 내 돈

    UserMaterial,                   // 유저의 보유중인 재료

    /// <summary>
    /// The Unit block runs 10 to 19 and is full. Another member here would get 20, the same value
    /// as OwnItemCount, and C# allows that without error.
    /// </summary>
    UnitOwnCheck = 10,              // 유닛의 보유 여부

    UnitIndex,                      // 유닛 인덱스

    UnitLv,                         // 유닛 Lv

    UnitExp,                        // 유닛 Ex

    UnitItemSwordIndex,             // 유닛의 Sword 장착 인덱스

    UnitItemArmorIndex,             // 유닛의 Armor 장착 인덱스

    UnitTier,                       // 유닛 티어

    UnitCotinueGameCount,           // 유닛 연투한 수
    UnitUseGame,                    // 유닛을 함께 플레이한 게임 수
    UnitThisGamePlay,              // 이번 게임에서 활약한 수

    /// <summary>
    /// The Item block is 20 to 26, which leaves 27 to 29 free.
    /// </summary>
    OwnItemCount = 20,              // 보유 아이템 전체 수
    OwnItemBagIndex,                // 아이템 보관 리스트 인덱스
    ownItemIndex,                   // 아이템 인덱스(item.xml의 itemdata 인덱스)
    ownItemType,                    // 아이템 종류
    ownItemTier,                    // 아이템 티어
    ownItemImageNumber,             // 아이템 이미지 프리팹 인덱스
    ownItemCurrentState,            // 아이템 착용 여부

    ActiveQuestCount = 30,          //활성된 퀘스트 수
    ActiveQuestNumber,              //quest.xml에 있는 questdata에 대한 인덱스(퀘스트 번호)
    
    ShowInfoCount = 40,             //정보 UI 관련된 것
    ShowInfos,

    /// <summary>
    /// Village skills run 50 to 58, which leaves 59 as the only free value before 60.
    /// </summary>
    March = 50,                     //마을-스킬관련-行军
    Manufacturingtechnology,        //马镇-技能相关-制作技术
    Synthesistechnology,            //马镇-技能相关-合成技术
    Metallurgy,                     //马镇-技能相关-冶金
    tenacity,                       //马镇-技能相关-韧性(坚韧)
    Leadership,                     //马镇-技能相关-领导力
    Sprint,                         //马镇-技能相关-冲刺(推销)
    Lungcapacity,                   //马镇-技能相关-肺活量
    Tanning,                        //马镇-技能相关-鞣革

    /// <summary>
    /// Talk entries are 60 to 65, and later members continue from 66.
    /// </summary>
    InnTalk = 60,                   //마을-대화-旅店
    BarTalk,                        //마을-대화-酒吧
    BlackSmithTalk,                 //마을-대화-铁匠铺
    TrainingTalk,                   //마을-대화-训练所
    InnRestTalk,                    //마을-대화-旅店休息
    BarEatTalk,                     //마을-대화-酒吧吃饭
}

// 저장에 사용되는 키값들을 모아둔 테이블
public enum SaveType
{
    User,
    Goods,
    Unit,
    Item,
    Quest,
    World,
    Training,
    Village,
    EnemyCollection,
}

// Enemy들의 Reward 종류 구분(GoldEnemy,DiamondEnemy가 있음)
public enum PriceType
{
    Gold,
    Cash,
}

// xml 데이터 넘버
public enum XMLDATANUMBER
{
    /// <summary>
    /// There are sixteen entries, from Player at 0 to ETC at 15. Reordering changes every later
    /// number.
    /// </summary>
    Player,
    Skille,
    Enemy,
    World,
    ComposeItem,    //合成表
    Item,
    ItemPrice,
    QuestData,
    QuestWarData,
    EventData,
    Training,
    Rescue,
    PlayerSound,
    EnemySound,
    Sound,
    ETC,
}

/// <summary>
/// ItemKind.Item (2) is not tied to ItemType, which only separates Sword and Armor.
/// </summary>
internal enum ItemKind
{
    Money,
    Material,
    Item
}
