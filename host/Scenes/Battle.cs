// The battle field that InGameScene and EndlessScene share: the clock (InGameData), the unit lists,
// the camera filters, the walls, the scrolling map and its gate, the party ("Characters" with its
// pool, formation, buffs, controller and fox-fire circle), the attack, effect, item and damage-text
// pools with their templates, the enemies (manager, spawner, pool, actions, shots), the fade and the
// pause menu. A scene builder calls BattleObjects(canvas) after making its canvas and before its own
// managers, then fills what it owns (CharacterManager.unitPopup, RescueManager...).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>What BattleObjects made, for the scene that adds its own managers.</summary>
    public class BattleParts
    {
        public Transform canvas, worldCanvas;
        public InGameData data;
        public UnitManager units;
        public CameraEffect cameraEffect;
        public MapManager map;
        public AttackPool attackPool;
        public EffectPool effectPool;
        public PlayController controller;
        public CharacterManager characters;
        public CircleManager circle;
        public BuffSystem buffs;
        public ItemManager items;
        public DamageTextPool damageTexts;
        public EnemyManager enemies;
        public CreateEnemy createEnemy;
        public Fade fade;
        public OptionPopup option;
        public JoyStick joyStick;
    }

    public static partial class Scenes
    {
        const int MapKinds = 6, EnemyCount = 46;

        /// <summary>
        /// The shared battle objects, in the order their Starts must run (enemy manager and party before
        /// the spawner, which reads both). Makes the camera and event system too; canvas is the
        /// screen canvas (the caller's, so its own UI script can sit on it).
        /// </summary>
        public static BattleParts BattleObjects(Transform canvas)
        {
            BattleParts p = new BattleParts { canvas = canvas };
            Build.Basics();
            p.worldCanvas = Build.UI("WorldCanvas", null, typeof(Canvas)).transform;

            p.data = Build.Add<InGameData>("InGameData");
            p.data.scrollSpeed = 2;
            p.data.sideSpeed = 1;
            p.units = Build.Add<UnitManager>("UnitManager");

            GameObject cam = GameObject.Find("Main Camera");
            cam.AddComponent<CameraFilterPack_3D_Snow>();
            cam.AddComponent<CameraFilterPack_Atmosphere_Rain_Pro_3D>();
            p.cameraEffect = cam.AddComponent<CameraEffect>();
            p.cameraEffect.mainCamera = cam;

            Wall("WallLeft", -6f, 0f);
            Wall("WallRight", 6f, 180f);

            p.map = MapObject();

            // Attacks and effects: AttackPool sits under AttackManager and reads its lists in Awake.
            EffectManager effects = Build.Add<EffectManager>("EffectManager");
            effects.effectDestroy = new[] { EffectTemplate("Destroy", false) };
            effects.effectDamage = new[] { EffectTemplate("Damage", true) };
            effects.effectETC = new ObjActiveOff[5];
            for (int i = 0; i < 5; i++) effects.effectETC[i] = Build.Prefab(Off("Spark" + i, 0.5f));
            p.effectPool = Build.Add<EffectPool>("EffectPool", effects.transform);
            p.effectPool.effectManager = effects;
            GameObject arrow = Build.Obj("Arrow", null, typeof(SpriteRenderer));
            p.effectPool.arrowEffect = Build.Prefab(arrow.AddComponent<ArrowEffect>());

            AttackManager attacks = Build.Add<AttackManager>("AttackManager");
            p.attackPool = Build.Add<AttackPool>("AttackPool", attacks.transform);
            Build.Set(p.attackPool, "effectPool", p.effectPool);
            Build.Set(attacks, "attackPool", p.attackPool);
            // Player bullets: prefab 1 for all but hero 14 (prefab 0, whose child 0 holds its skill).
            attacks.playerAttackZip = new List<AttackBase> { AttackTemplate("Shot0", false, 1), AttackTemplate("Shot1", true, 0) };
            // Enemy bullets: the pool makes 19 kinds (0..18); the data fires kind 1.
            attacks.EnemyAttackZip = new List<AttackBase>();
            for (int i = 0; i < 19; i++) attacks.EnemyAttackZip.Add(AttackTemplate("EnemyShot" + i, i > 0, 0));
            // Skills (1-based in the data): 0 for most, 1 for hero 14, 16 (animated, three children)
            // for heroes 19 and 20; the pool gives an animator to 16, 18 and 19 only.
            attacks.skillesZip = new List<AttackBase>();
            for (int i = 0; i < 17; i++) attacks.skillesZip.Add(AttackTemplate("Skill" + i, i == 16, i == 16 ? 3 : 1));

            // The party: CharacterManager's child 0 is its PlayerPool.
            p.controller = Build.Add<PlayController>("PlayController");
            p.controller.transform.position = new Vector3(0, -3, 0);
            p.controller.moveSpeed = 5;
            CircleCollider2D body = p.controller.gameObject.AddComponent<CircleCollider2D>();
            body.isTrigger = true;
            body.radius = 0.2f;
            p.controller.busterGauge = Build.Image("DashGauge", canvas);
            p.option = OptionPopupObject(canvas, false);
            p.joyStick = ((GameObject)Build.Get(p.option, "joystick")).GetComponent<JoyStick>();
            p.controller.joyStick = p.joyStick;

            GameObject chars = Build.Obj("Characters");
            p.characters = chars.AddComponent<CharacterManager>();
            PlayerPool playerPool = Build.Add<PlayerPool>("PlayerPool", chars.transform);
            p.controller.characterManager = p.characters;

            FomationManager formation = Build.Add<FomationManager>("FomationManager", chars.transform);
            formation.fomationInfo = Formations();
            p.buffs = BuffHud(canvas);
            p.circle = Build.Add<CircleManager>("CircleManager", chars.transform);
            Build.Set(p.circle, "attackPool", p.attackPool);
            attacks.circleManager = p.circle;

            PlayerAttackTypes playerShots = Build.Add<PlayerAttackTypes>("PlayerAttackTypes", chars.transform);
            Build.Set(playerShots, "attackPool", p.attackPool);
            Build.Set(playerShots, "bakoAkine", Build.Animators("bakoAkine", 6));
            Build.Set(playerShots, "ronaMetalic", Build.Animators("ronaMetalic", 6));
            playerShots.circleManager = p.circle;

            playerPool.obj_Player = HeroTemplate();
            playerPool.characterManager = p.characters;
            playerPool.attackTypesZip = playerShots;
            GameObject gauge = Build.UI("Gauge");
            Build.Image("Fill", gauge.transform);
            Build.Set(playerPool, "gaugeObj", Build.Prefab(gauge));
            Build.Set(playerPool, "canvas", p.worldCanvas);

            p.characters.fomationManager = formation;
            p.characters.playController = p.controller;
            p.characters.unitManager = p.units;
            p.characters.buffSystem = p.buffs;
            ObjTargetMove merge = Build.Add<ObjTargetMove>("MergeEffect", chars.transform);
            merge.offTime = 1f;
            merge.gameObject.SetActive(false);
            p.characters.mergeEffect = merge;
            Build.Set(p.characters, "circleManager", p.circle);
            GameObject carriage = Build.Obj("Carriage", chars.transform, typeof(SpriteRenderer));
            carriage.SetActive(false);
            Build.Set(p.characters, "carriage", carriage);
            Build.Set(p.characters, "mergeCont", 3);

            // Loot and damage numbers.
            p.items = Build.Add<ItemManager>("ItemManager");
            p.items.goldValue = new[] { 1, 3, 5, 10, 20 };
            p.items.itemImage = new[]
            {
                new ItemImageData { itemData = Build.Sprites("gold", 5) },
                new ItemImageData { itemData = Build.Sprites("orb", 5) },
                new ItemImageData { itemData = Build.Sprites("treasure", 18) },
            };
            Build.Set(p.items, "playersObj", p.characters);
            ItemPool itemPool = Build.Add<ItemPool>("ItemPool", p.items.transform);
            itemPool.obj_Item = ItemTemplate();

            p.damageTexts = Build.Add<DamageTextPool>("DamageTextPool", p.worldCanvas);
            Text number = Build.Text("Damage", null);
            number.gameObject.AddComponent<DamageText>();
            number.gameObject.AddComponent<ObjActiveOff>().offTime = 0.6f;
            p.damageTexts.obj_text = Build.Prefab(number);

            // Enemies: CreateEnemy's parent carries EnemyManager.
            GameObject enemyRoot = Build.Obj("Enemy");
            p.enemies = enemyRoot.AddComponent<EnemyManager>();
            p.enemies.unitManager = p.units;
            p.enemies.runtimeAnimator = Build.Animators("enemy", EnemyCount);
            p.createEnemy = Build.Add<CreateEnemy>("CreateEnemy", enemyRoot.transform);
            EnemyPool enemyPool = Build.Add<EnemyPool>("EnemyPool", enemyRoot.transform);
            EnemyActionZip actions = Build.Add<EnemyActionZip>("EnemyActionZip", enemyRoot.transform);
            EnemyAttackTypes enemyShots = Build.Add<EnemyAttackTypes>("EnemyAttackTypes", enemyRoot.transform);
            Build.Set(enemyShots, "attackPool", p.attackPool);
            p.createEnemy.enemyPool = enemyPool;
            p.createEnemy.enemyActionZip = actions;
            p.createEnemy.attackTypesZip = enemyShots;
            GameObject special = Build.Obj("SpecialBoss", enemyRoot.transform);
            for (int i = 0; i < 4; i++) Build.Obj("Part" + i, special.transform, typeof(SpriteRenderer)).SetActive(false);
            special.SetActive(false);
            p.createEnemy.spectialBossObjs = new[] { special };
            enemyPool.obj_Enemy = EnemyTemplate();
            enemyPool.createEnemy = p.createEnemy;
            enemyPool.effectPool = p.effectPool;
            enemyPool.itemPool = itemPool;
            GameObject hp = Build.UI("EnemyHp");
            Build.Image("Fill", hp.transform);
            enemyPool.obj_EnemyHp = Build.Prefab(hp).transform;
            enemyPool.canvas = p.worldCanvas;
            enemyPool.damageTextPool = p.damageTexts;

            Image fade = Build.Image("Fade", canvas);
            p.fade = fade.gameObject.AddComponent<Fade>();
            p.fade.fadeTime = 1f;
            return p;
        }

        static void Wall(string name, float x, float turn)
        {
            GameObject w = Build.Obj(name);
            w.tag = "Wall";
            w.transform.position = new Vector3(x, 0, 0);
            w.transform.eulerAngles = new Vector3(0, 0, turn);
            w.AddComponent<BoxCollider2D>().size = new Vector2(1, 40);
        }

        /// <summary>Three tiles of the route's map kind (four rows of art, each with an overlay) and the gate.</summary>
        static MapManager MapObject()
        {
            MapManager map = Build.Add<MapManager>("MapManager");
            map.mapImages = Build.Sprites("map", MapKinds * 4);
            map.mapGates = Build.Sprites("gate", MapKinds);
            map.maps = new ScrollMap[MapKinds];
            for (int k = 0; k < MapKinds; k++)
            {
                GameObject tile = Build.Obj("Map" + k);
                for (int i = 0; i < 4; i++)
                {
                    SpriteRenderer row = Build.Add<SpriteRenderer>("Row" + i, tile.transform);
                    row.sprite = map.mapImages[k * 4 + (i == 0 ? 0 : 2)];
                    Build.Add<SpriteRenderer>("Overlay", row.transform).sprite = map.mapImages[k * 4 + (i == 0 ? 1 : 3)];
                }
                map.maps[k] = Build.Prefab(tile.AddComponent<ScrollMap>());
            }
            GameObject gate = Build.Obj("Gate", map.transform, typeof(SpriteRenderer));
            map.gateMove = gate.AddComponent<MapScrollMove>();
            return map;
        }

        /// <summary>A shot: GeneralAttack with its trigger on the same object, tag "Attack", a sprite, an animator if asked, and children.</summary>
        static AttackBase AttackTemplate(string name, bool animated, int children)
        {
            GameObject g = Build.Obj(name, null, typeof(SpriteRenderer));
            g.tag = "Attack";
            CircleCollider2D c = g.AddComponent<CircleCollider2D>();
            c.isTrigger = true;
            c.radius = 0.2f;
            if (animated) g.AddComponent<Animator>();
            for (int i = 0; i < children; i++) Build.Obj(name + "Part" + i, g.transform, typeof(SpriteRenderer));
            return Build.Prefab(g.AddComponent<GeneralAttack>());
        }

        /// <summary>A hit or destroy effect: it turns itself off; the hit kind hurts what it overlaps.</summary>
        static EffectBase EffectTemplate(string name, bool hurts)
        {
            GameObject g = Build.Obj(name, null, typeof(SpriteRenderer));
            if (hurts)
            {
                g.tag = "Attack";
                CircleCollider2D c = g.AddComponent<CircleCollider2D>();
                c.isTrigger = true;
                c.radius = 0.3f;
            }
            g.AddComponent<ObjActiveOff>().offTime = 0.3f;
            return Build.Prefab(g.AddComponent<EffectBase>());
        }

        static ObjActiveOff Off(string name, float seconds)
        {
            ObjActiveOff o = Build.Add<ObjActiveOff>(name);
            o.gameObject.AddComponent<SpriteRenderer>();
            o.offTime = seconds;
            return o;
        }

        /// <summary>
        /// A hero or soldier: tag "Player", layer 8, a capsule trigger; children 0 body (animator, sprite),
        /// 1 attack point, 2 the ten buff auras, 3 knock-back effect, 4 dust, 5 the resurrection effect.
        /// </summary>
        static PlayerBase HeroTemplate()
        {
            GameObject g = Build.Obj("Hero");
            g.tag = "Player";
            g.layer = (int)LayerName.Player;
            CapsuleCollider2D c = g.AddComponent<CapsuleCollider2D>();
            c.isTrigger = true;
            c.size = new Vector2(0.5f, 0.8f);
            Build.Obj("Body", g.transform, typeof(Animator), typeof(SpriteRenderer));
            Build.Obj("AttackPoint", g.transform).transform.localPosition = new Vector3(0, 0.4f, 0);
            GameObject auras = Build.Obj("Buffs", g.transform);
            GameObject[] buffObj = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                buffObj[i] = Build.Obj("Aura" + i, auras.transform, typeof(SpriteRenderer));
                buffObj[i].SetActive(false);
            }
            Off("KnockBack", 0.3f).transform.SetParent(g.transform, false);
            g.transform.GetChild(3).gameObject.SetActive(false);
            Build.Obj("Dust", g.transform, typeof(ParticleSystem));
            Build.Obj("Resurrect", g.transform, typeof(SpriteRenderer)).SetActive(false);
            PlayerBase pb = g.AddComponent<PlayerBase>();
            Build.Set(pb, "buffObj", buffObj);
            return Build.Prefab(pb);
        }

        /// <summary>
        /// An enemy: Enemy with its circle trigger; child 0 the body (animator, sprite, the jump, off)
        /// with dust, reflector and guard; 1 unused; 2 the shadow; 3 the status effects (0..3, 2 a particle).
        /// </summary>
        static Enemy EnemyTemplate()
        {
            GameObject g = Build.Obj("Enemy");
            g.AddComponent<CircleCollider2D>().isTrigger = true;
            GameObject bodyObj = Build.Obj("Body", g.transform, typeof(Animator), typeof(SpriteRenderer));
            bodyObj.AddComponent<EnemyJump>().enabled = false;
            Build.Obj("Dust", bodyObj.transform, typeof(ParticleSystem));
            Build.Obj("Reflector", bodyObj.transform, typeof(SpriteRenderer)).SetActive(false);
            Build.Obj("Guard", bodyObj.transform, typeof(SpriteRenderer)).SetActive(false);
            Build.Obj("Unused", g.transform);
            Build.Obj("Shadow", g.transform, typeof(SpriteRenderer)).SetActive(false);
            GameObject status = Build.Obj("Status", g.transform);
            for (int i = 0; i < 4; i++)
            {
                GameObject s = Build.Obj("Status" + i, status.transform, typeof(SpriteRenderer));
                if (i == 2) s.AddComponent<ParticleSystem>();
                else s.SetActive(false);
            }
            return Build.Prefab(g.AddComponent<Enemy>());
        }

        static Item ItemTemplate()
        {
            GameObject g = Build.Obj("Item");
            CircleCollider2D c = g.AddComponent<CircleCollider2D>();
            c.isTrigger = true;
            c.radius = 0.3f;
            Build.Obj("Sprite", g.transform, typeof(SpriteRenderer));
            return Build.Prefab(g.AddComponent<Item>());
        }

        /// <summary>
        /// Formation k holds k+1 slots: rows of three, row r on the controller's trail point r
        /// (y = -r), centred in x.
        /// </summary>
        static FomationInfo Formations()
        {
            FomationInfo info = Build.Asset<FomationInfo>("Fomation");
            info.fomationDatas = new FomationData[10];
            for (int k = 0; k < 10; k++)
            {
                int n = k + 1;
                FomationElement[] slots = new FomationElement[n];
                for (int i = 0; i < n; i++)
                {
                    int row = i / 3, inRow = System.Math.Min(3, n - row * 3);
                    slots[i].fomationPts = new Vector3((i % 3 - (inRow - 1) * 0.5f) * 1.2f, -row, 0);
                }
                info.fomationDatas[k].fomationDatas = slots;
            }
            return info;
        }

        /// <summary>The three buff icons (speed, range, damage) with their texts, hidden until a buff unit joins.</summary>
        static BuffSystem BuffHud(Transform canvas)
        {
            BuffSystem buffs = Build.AddUI<BuffSystem>("BuffSystem", canvas);
            Image[] icons = new Image[3];
            Text[] texts = new Text[3];
            string[] names = { "SpeedBuff", "RangeBuff", "DamageBuff" };
            for (int i = 0; i < 3; i++)
            {
                icons[i] = Build.Image(names[i], buffs.transform);
                texts[i] = Build.Text("Text", icons[i].transform);
                icons[i].gameObject.SetActive(false);
            }
            Build.Set(buffs, "buffs", icons);
            Build.Set(buffs, "buffTexts", texts);
            return buffs;
        }
        /// <summary>A soldier or hero to rescue: a trigger, child 0 the body (animator), the tier badge.</summary>
        static RescuePlayer RescueTemplate()
        {
            GameObject g = Build.Obj("Rescue");
            CircleCollider2D c = g.AddComponent<CircleCollider2D>();
            c.isTrigger = true;
            c.radius = 0.4f;
            Build.Obj("Body", g.transform, typeof(Animator), typeof(SpriteRenderer));
            RescuePlayer r = g.AddComponent<RescuePlayer>();
            Build.Set(r, "spriteRenderer", Build.Add<SpriteRenderer>("Tier", g.transform));
            return Build.Prefab(r);
        }

        /// <summary>A mission captive: a trigger, the body (animator), rope and cage, the "help" bubble.</summary>
        static RescueNPC CaptiveTemplate()
        {
            GameObject g = Build.Obj("Captive");
            CircleCollider2D c = g.AddComponent<CircleCollider2D>();
            c.isTrigger = true;
            c.radius = 0.4f;
            Build.Obj("Body", g.transform, typeof(Animator), typeof(SpriteRenderer));
            Build.Obj("Rope", g.transform, typeof(SpriteRenderer));
            Build.Obj("Cage", g.transform, typeof(SpriteRenderer));
            RescueNPC npc = g.AddComponent<RescueNPC>();
            Build.Set(npc, "help", Build.Obj("Help", g.transform, typeof(SpriteRenderer)));
            return Build.Prefab(npc);
        }
    }
}
