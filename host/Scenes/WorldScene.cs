// WorldScene: the world map (WorldSystem's 400 tiles copied from the WorldPiece template, the hero
// marker "UserUnit", PointQuestPool's edge arrows and hero bubbles), the HUD and town menu
// (WorldManager with the Inn/Training/Blacksmith/Pub/World toggles), day and night (NightEffect), the
// camera weather (CameraEffect), panning (WorldMove), the world-map tutorial (TutorialManager), the
// options, the F1 goods cheat (SpeedGoods) and the battle result (ResultPopup). The village popups
// are in WorldVillage.cs, the party pick and the collections in WorldParty.cs.
// Start order matters here as in the scene: ResultPopup and InnPopup start before WorldSystem
// (WorldSystem.Start clears GameData.gameCheck and reads InnPopup.useRest), WorldSystem before the
// shop (BuyPopup reads the village's smith level).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void RegisterWorld()
        {
            UnityEngine.Engine.RegisterScene("WorldScene", WorldScene);
        }

        /// <summary>What the world scene's parts hand on to each other while it is built.</summary>
        class World
        {
            public Transform canvas;
            public GameObject camera;
            public WorldManager manager;
            public Toggle[] menu;
            public RectTransform map;
            public WorldMove move;
            public UserMove user;
            public PointQuestPool pool;
            public ResultPopup result;
            public InnPopup inn;
            public PubPopup pub;
            public BlacksmithPopup smith;
            public TrainingPopup training;
            public MyUnitPopup party;
            public EnemyCollectionPopup monsters;
            public Button collectionButton;
            public PartyLvUp lvUp;
        }

        static void WorldScene()
        {
            World w = new World();
            w.camera = Build.Obj("Main Camera", null, typeof(Camera), typeof(CameraFilterPack_3D_Snow), typeof(CameraFilterPack_Atmosphere_Rain_Pro_3D),
                typeof(CameraFilterPack_Colors_Adjust_PreFilters));
            w.camera.tag = "MainCamera";
            Build.Obj("EventSystem", null, typeof(UnityEngine.EventSystems.EventSystem));
            w.canvas = Canvas();
            ((RectTransform)w.canvas).sizeDelta = new Vector2(1920, 1080);

            WorldMap(w);
            WorldHud(w);
            CollectionObjects(w);
            w.result = ResultPopupObject(w);
            w.lvUp = PartyLvUpObject(w.canvas);
            w.inn = InnPopupObject(w);
            WorldSystemObject(w);
            w.pub = PubPopupObject(w);
            w.smith = BlacksmithObjects(w);
            w.training = TrainingObjects(w);
            Screen<WorldPopup>("WorldPopup", w.canvas, true).toggles = new[] { w.menu[4] };
            w.party = MyUnitPopupObject(w);
            Build.Set(w.manager, "myUnitPopup", w.party);
            w.move = Build.Add<WorldMove>("WorldMove");
            w.move.rectTransform = w.map;
            w.move.rectTransform2 = (RectTransform)w.canvas.Find("MapBackground");
            w.user.worldMove = w.move;
            w.manager.worldMove = w.move;
            OptionPopupObject(w.canvas, true);
            TutorialObject(w);
            CameraEffect weather = Build.Add<CameraEffect>("CameraEffect");
            weather.mainCamera = w.camera;
            Build.Add<SpeedGoods>("SpeedGoods");
        }

        /// <summary>The map layers, the hero marker and the pools of arrows and bubbles.</summary>
        static void WorldMap(World w)
        {
            Build.UI("MapBackground", w.canvas, typeof(Image));
            w.map = (RectTransform)Build.UI("WorldMap", w.canvas).transform;

            GameObject user = Build.UI("UserUnit", w.map, typeof(Image));
            GameObject talk = Hidden("Talk", user.transform);
            talk.AddComponent<ObjActiveOff>().offTime = 2f;
            w.user = user.AddComponent<UserMove>();
            w.user.texts = new[] { Build.Text("Text", talk.transform) };
            w.user.speed = 400f;

            Transform points = Build.UI("Points", w.canvas).transform;
            w.pool = Build.Add<PointQuestPool>("PointQuestPool");
            w.pool.pointZip = points;
            w.pool.worldMap = w.map;
            w.pool.pointObj = ArrowTemplate();
            w.pool.showObj = BubbleTemplate();
        }

        /// <summary>An edge arrow: the arrow itself (child 0) and the hero's face (child 1).</summary>
        static PointQuest ArrowTemplate()
        {
            GameObject g = Build.UI("PointQuest");
            Build.UI("Notice", g.transform, typeof(Image));
            Build.Image("Unit", g.transform);
            PointQuest p = g.AddComponent<PointQuest>();
            p.centerToDisLength = new Vector3(860, 440, 0);
            Build.Prefab(g);
            return p;
        }

        /// <summary>
        /// A hero bubble over a travel target: the hero (images[1]), the talk that pops up now and then
        /// (textUI), and the button that opens the party pick, named after the target's tile
        /// ("Bubble357") once the bubble is placed.
        /// </summary>
        static QuestButton BubbleTemplate()
        {
            GameObject g = Build.UI("HeroBubble");
            QuestButton q = g.AddComponent<QuestButton>();
            Button button = Build.Button("Bubble", g.transform);
            button.gameObject.AddComponent<BubbleName>().bubble = q;
            GameObject talk = Hidden("Talk", g.transform);
            talk.AddComponent<ObjActiveOff>().offTime = 2f;
            q.textUI = talk;
            q.texts = new[] { Build.Text("Text", talk.transform) };
            q.images = new[] { button.GetComponent<Image>(), Build.Image("Hero", button.transform) };
            q.btns = new[] { button };
            Build.Prefab(g);
            return q;
        }

        /// <summary>Host naming only: the bubble's button takes the name of the tile it points at.</summary>
        public class BubbleName : MonoBehaviour
        {
            public QuestButton bubble;

            void LateUpdate()
            {
                if (bubble.worldPiece == null) return;
                string tile = "Bubble" + bubble.worldPiece.GetMyArrNum();
                if (gameObject.name != tile) gameObject.name = tile;
            }
        }

        /// <summary>
        /// One map tile. Children in the order the code indexes them: 0 reachable mark, 1 inn, 2 dungeon,
        /// 3-5 main, sub and event quest marks (each with a grey filter), 6 the path arrow; then the quest
        /// life label, the quest info shown on hover and the bubble mark.
        /// </summary>
        static WorldPiece TileTemplate()
        {
            GameObject g = Build.UI("WorldPiece");
            string[] marks = { "Move", "Inn", "Dungeon", "Main", "Sub", "Event", "Path" };
            _2dxFX_GrayScale[] grays = new _2dxFX_GrayScale[3];
            foreach (string m in marks)
            {
                GameObject mark = Hidden(m, g.transform);
                if (m == "Main" || m == "Sub" || m == "Event")
                {
                    _2dxFX_GrayScale gray = mark.AddComponent<_2dxFX_GrayScale>();
                    gray.enabled = false;
                    grays[System.Array.IndexOf(marks, m) - 3] = gray;
                }
            }
            Text life = Build.Text("Life", g.transform);
            GameObject info = Hidden("Info", g.transform);
            WorldPiece p = g.AddComponent<WorldPiece>();
            p.texts = new[] { life, Build.Text("Quest", info.transform), Build.Text("Event", info.transform) };
            p.images = new[] { info.AddComponent<Image>(), Hidden("Bubble", g.transform).AddComponent<Image>() };
            Build.Set(p, "grayScales", grays);
            Build.Prefab(g);
            return p;
        }

        static void WorldSystemObject(World w)
        {
            WorldSystem s = Build.Add<WorldSystem>("WorldSystem");
            s.worldPiece = TileTemplate();
            s.WorldMap = w.map;
            s.canvasSizeRect = (RectTransform)w.canvas;
            s.pointQuestPool = w.pool;
            s.userImage = (RectTransform)w.user.transform;
            s.userMove = w.user;
            GameObject notMove = Hidden("NotMove", w.canvas);
            notMove.AddComponent<ObjActiveOff>().offTime = 1.5f;
            Build.Set(s, "notMoveObj", notMove);
            Build.Set(s, "notMoveText", Build.Text("Text", notMove.transform));
        }

        /// <summary>
        /// The HUD: level, gold and day, the town menu toggles (0 Inn, 1 Training, 2 Blacksmith, 3 Pub,
        /// 4 World, one on at a time), the title and option buttons, the help and guide panels, the
        /// guide markers and the night.
        /// </summary>
        static void WorldHud(World w)
        {
            WorldManager m = Screen<WorldManager>("WorldManager", w.canvas);
            Transform t = m.transform;
            ToggleGroup group = Build.AddUI<ToggleGroup>("Menu", t);
            string[] names = { "Inn", "Training", "Blacksmith", "Pub", "World" };
            w.menu = new Toggle[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                w.menu[i] = Build.Toggle(names[i], group.transform, group, i == 4);
                Build.Image("Icon", w.menu[i].transform);
            }
            w.menu[4].interactable = false;
            m.toggles = w.menu;
            w.manager = m;

            Text[] texts = Build.Texts(t, "Text", 17);
            texts[0] = Build.Text("Level", t);
            texts[1] = Build.Text("Gold", t);
            texts[2] = Build.Text("Label", w.menu[1].transform);
            texts[3] = Build.Text("Label", w.menu[2].transform);
            texts[4] = Build.Text("Label", w.menu[4].transform);
            texts[5] = Build.Text("Label", w.menu[3].transform);
            texts[6] = Build.Text("Label", w.menu[0].transform);
            texts[9] = Build.Text("Day", t);

            Buttons(t, "Qust", "OptionBtn", "BackTittle", "DemoBtn");
            texts[12] = Build.Text("Label", t.Find("BackTittle"));
            GameObject questHelp = Hidden("HeroQuestPopup", t);
            texts[10] = Build.Text("Text", questHelp.transform);
            Buttons(questHelp.transform, "QuestHelp");
            GameObject endless = Hidden("EndlessOpenPopup", t);
            texts[14] = Build.Text("Text", endless.transform);
            Buttons(endless.transform, "EndlessCloseBtn");
            GameObject smithGuide = Hidden("UserSmithGuide", t);
            texts[16] = Build.Text("Text", smithGuide.transform);
            Buttons(smithGuide.transform, "UserSmithGuideBtn");
            m.texts = texts;

            m.images = new[] { w.menu[0].GetComponent<Image>(), w.menu[0].transform.GetChild(0).GetComponent<Image>() };
            m.pics = Build.Sprites("menu", 10);
            m.guadeImages = new RectTransform[5];
            for (int i = 0; i < 5; i++) m.guadeImages[i] = (RectTransform)Hidden("Guide" + i, t).transform;
            Build.Set(m, "heroQuestPopup", questHelp);
            Build.Set(m, "endlessOpenPopup", endless);
            Build.Set(m, "userSmithGuide", smithGuide);

            GameObject night = Hidden("NightEffect", w.canvas);
            night.AddComponent<Image>();
            NightEffect n = night.AddComponent<NightEffect>();
            n.preFilters = w.camera.GetComponent<CameraFilterPack_Colors_Adjust_PreFilters>();
            n.fadeTime = 1f;
            n.waitTime = 0.5f;
            n.nightColor = new Color(0f, 0f, 0.2f, 1f);
            m.nightEffect = n;
        }

        /// <summary>
        /// The world-map tutorial: its text and highlight (in its panel), the 11 places the highlight
        /// goes, the HUD buttons it locks, the drag hint, and the parts whose state it follows.
        /// </summary>
        static void TutorialObject(World w)
        {
            TutorialManager tm = Screen<TutorialManager>("TutorialManager", w.canvas, true);
            Transform body = Body(tm);
            tm.texts = new[] { Build.Text("Text", body) };
            tm.images = new[] { Build.Image("Highlight", body), Build.Image("Hand", body), Build.Image("Hint", body) };
            Build.Set(tm, "canvas", (RectTransform)w.canvas);
            tm.tutoPozitionZip = new RectTransform[11];
            for (int i = 0; i < 11; i++) tm.tutoPozitionZip[i] = (RectTransform)Build.UI("Place" + i, tm.transform).transform;
            Transform hud = w.manager.transform;
            Build.Set(tm, "etcBtn", new[] { hud.Find("Qust").GetComponent<Button>(), hud.Find("BackTittle").GetComponent<Button>(),
                hud.Find("DemoBtn").GetComponent<Button>(), w.collectionButton });
            Build.Set(tm, "dragTuto", Hidden("DragTuto", body));
            tm.worldManager = w.manager;
            tm.pubPopup = w.pub;
            tm.innPopup = w.inn;
            tm.trainingPopup = w.training;
            tm.blacksmithPopup = w.smith;
            tm.pointQuestPool = w.pool;
            tm.myUnitPopup = w.party;
            tm.userMove = w.user;
            tm.resultPopup = w.result;
            Build.Set(w.manager, "tutorialManager", tm);
        }

        /// <summary>
        /// The battle result. resultObjs: 0-4 shown one after another (title, unit cards, exp bar,
        /// reward, the Done button), 5 the result page holding them, 6 the quest talk page with
        /// TalkEvent. The defeat guide shows the monster that won with its collection row and a tip.
        /// </summary>
        static ResultPopup ResultPopupObject(World w)
        {
            ResultPopup r = Screen<ResultPopup>("ResultPopup", w.canvas, true);
            Transform body = Body(r);
            Transform page = Build.UI("ResultPage", body).transform;
            Transform[] objs = new Transform[7];
            string[] shown = { "Title", "Cards", "ExpBar", "Reward", "Buttons" };
            for (int i = 0; i < shown.Length; i++) objs[i] = Hidden(shown[i], page).transform;
            objs[5] = page;
            objs[6] = Hidden("TalkPage", body).transform;
            r.resultObjs = objs;

            Text[] texts = Build.Texts(body, "Text", 8);
            texts[2] = Build.Text("Talk", objs[6]);
            texts[3] = Build.Text("Amount", objs[3]);
            texts[3].gameObject.SetActive(false);
            texts[4] = Build.Text("Label", objs[0]);
            Button done = Build.Button("Done", objs[4]);
            texts[5] = Build.Text("Label", done.transform);
            texts[7] = Build.Text("Label", objs[3]);
            GameObject fail = Hidden("FailGuide", page);
            texts[6] = Build.Text("Tip", fail.transform);
            r.texts = texts;
            Image reward = Build.Image("RewardIcon", objs[3]);
            reward.gameObject.SetActive(false);
            Image frame = Build.Image("RewardFrame", objs[3]);
            frame.gameObject.SetActive(false);
            r.images = new[] { Build.Image("Image0", body), Build.Image("Portrait", objs[6]), reward, frame, Build.Image("Guide", fail.transform) };
            r.pics = Build.Sprites("result", 8);
            r.btns = new[] { done, Build.Button("TalkEvent", objs[6]) };
            Build.Set(r, "failGuide", fail);
            Build.Set(r, "enemyCollection", w.monsters);
            Build.Set(r, "enemyCollectionList", MonsterRow(fail.transform));

            ResultBar bar = objs[2].gameObject.AddComponent<ResultBar>();
            bar.images = new[] { Build.Image("Fill", objs[2]) };
            bar.texts = new[] { Build.Text("Lv", objs[2]), Build.Text("Exp", objs[2]) };
            bar.resultEffect = Hidden("LvUpEffect", objs[2]);
            r.resultBar = bar;
            r.resultUnit = ResultUnitObject(null, true);
            return r;
        }

        /// <summary>A unit card: child 0 the level effect, child 1 the unit, child 2 the "+ exp" that hides itself.</summary>
        static ResultUnit ResultUnitObject(Transform parent, bool template)
        {
            GameObject g = Build.UI("ResultUnit", parent);
            Hidden("LvEffect", g.transform);
            Image unit = Build.Image("Unit", g.transform);
            GameObject exp = Hidden("Exp", g.transform);
            exp.AddComponent<ObjActiveOff>().offTime = 1f;
            exp.AddComponent<Text>();
            ResultUnit u = g.AddComponent<ResultUnit>();
            u.images = new[] { unit };
            if (template) Build.Prefab(g);
            return u;
        }

        /// <summary>The level-up panel of the inn and the pub: its title and one card per unit that can level.</summary>
        static PartyLvUp PartyLvUpObject(Transform canvas)
        {
            GameObject g = Hidden("PartyLvUp", canvas);
            PartyLvUp p = g.AddComponent<PartyLvUp>();
            p.images = new[] { Build.Image("Title", g.transform) };
            p.pics = Build.Sprites("lvup", 2);
            p.resultUnits = new ResultUnit[HeroCount];
            for (int i = 0; i < HeroCount; i++)
            {
                p.resultUnits[i] = ResultUnitObject(g.transform, false);
                p.resultUnits[i].gameObject.SetActive(false);
            }
            return p;
        }
    }
}
