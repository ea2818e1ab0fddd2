// WorldScene's village popups: the inn (rest, talk, equipment with its MyItemSlot rows), the pub
// (drink, meal), the blacksmith (talk, the Compose/Production/Buy/Sell tabs with their rows and the
// merge-all result) and the training ground (talk, the combat and survival lists of TrainingKind
// rows). Each popup's talk page is contents[0], its menu contents[1]. The smith's tab popups and the
// training lists sit outside their parent's panel: the code finds them by name while it is closed.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Fills the entries of a texts array the code skips with blank texts under parent.</summary>
        static Text[] Spare(Text[] texts, Transform parent)
        {
            for (int i = 0; i < texts.Length; i++) if (texts[i] == null) texts[i] = B.Text("Text" + i, parent);
            return texts;
        }

        static Image[] Spare(Image[] images, Transform parent)
        {
            for (int i = 0; i < images.Length; i++) if (images[i] == null) images[i] = B.Image("Image" + i, parent);
            return images;
        }

        /// <summary>A list row template whose Toggle is on its root and is toggles[0]; images[0] is its icon.</summary>
        static T ToggleRow<T>(string name) where T : baseui
        {
            Toggle toggle = B.Toggle(name, null);
            T row = toggle.gameObject.AddComponent<T>();
            row.toggles = new[] { toggle };
            row.images = new[] { B.Image("Icon", toggle.transform) };
            return row;
        }

        /// <summary>The scroll list of a popup: a ScrollRect holding the row parent named content.</summary>
        static ScrollRect List(baseui owner, Transform parent, string content, GameObject template)
        {
            ScrollRect scroll = B.AddUI<ScrollRect>(content + "Scroll", parent);
            owner.scrollcontent = (RectTransform)B.UI(content, scroll.transform).transform;
            scroll.content = owner.scrollcontent;
            owner.scrollslot = B.Prefab(template);
            return scroll;
        }

        /// <summary>The "quest received" badge of a talk.</summary>
        static GetQuest GetQuestObject(Transform parent)
        {
            GameObject g = Hidden("GetQuest", parent);
            GetQuest q = g.AddComponent<GetQuest>();
            q.currentQuestImage = B.Image("Quest", g.transform);
            return q;
        }

        /// <summary>An animation that hides itself after offTime; child 1 holds its Animator.</summary>
        static ObjSetAni AniObject(string name, Transform parent, float offTime)
        {
            GameObject g = Hidden(name, parent);
            B.Image("Bg", g.transform);
            B.UI("Actor", g.transform, typeof(Animator));
            ObjSetAni a = g.AddComponent<ObjSetAni>();
            a.offTime = offTime;
            return a;
        }

        /// <summary>The inn: greeting and rest talk, Rest, the hero's equipment with the item list and the wear panel.</summary>
        static InnPopup InnPopupObject(World w)
        {
            InnPopup inn = Screen<InnPopup>("InnPopup", w.canvas, true);
            Transform body = Body(inn);
            GameObject talk = B.UI("Talk", body);
            GameObject menu = Hidden("Menu", body);
            inn.contents = new[] { talk, menu };
            Button innBG = B.Button("InnBG", menu.transform);
            Button[] btns = Buttons(menu.transform, "Rest", "LeftArrow", "RightArrow");
            GameObject wear = Hidden("Wear", menu.transform);
            Button wearButton = B.Button("WearButton", wear.transform);
            GameObject exp = Hidden("Exp", body);

            Text[] texts = new Text[17];
            texts[2] = B.Text("Kind", menu.transform);
            texts[3] = B.Text("EquipLabel", menu.transform);
            texts[4] = B.Text("Hero", menu.transform);
            texts[5] = B.Text("Label", btns[0].transform);
            texts[6] = B.Text("RestState", menu.transform);
            texts[8] = B.Text("Talk", talk.transform);
            texts[9] = B.Text("Exp", exp.transform);
            texts[10] = B.Text("ItemName", wear.transform);
            texts[11] = B.Text("ItemInfo", wear.transform);
            texts[12] = B.Text("Label", wearButton.transform);
            texts[14] = B.Text("Tip", exp.transform);
            texts[15] = B.Text("Price", menu.transform);
            texts[16] = B.Text("Stats", menu.transform);
            inn.texts = Spare(texts, body);
            Image[] images = new Image[6];
            images[2] = B.Image("HeroIllust", menu.transform);
            images[3] = B.Image("UnitIcon", menu.transform);
            images[4] = B.Image("Npc", talk.transform);
            images[5] = B.Image("Place", menu.transform);
            inn.images = Spare(images, body);
            inn.pics = B.Sprites("inn", 6);
            inn.btns = new[] { btns[0], btns[1], btns[2], B.Button("OK", talk.transform) };
            inn.toggles = new[] { w.menu[0] };
            inn.wearObj = (RectTransform)wear.transform;
            inn.exp = exp;
            inn.getQuest = GetQuestObject(talk.transform);
            inn.partyLvUp = w.lvUp;
            inn.myItemSlot = new[] { WornSlot("Sword", menu.transform), WornSlot("Armor", menu.transform) };
            GameObject tier = Hidden("TierEffect", menu.transform);
            tier.AddComponent<ObjActiveOff>().offTime = 1f;
            inn.tierEffect = tier;
            B.Set(inn, "tierEffectAni", tier.AddComponent<Animator>());
            GameObject sleep = Hidden("Sleep", body);
            inn.aniImage = sleep.AddComponent<ObjActiveOff>();
            inn.aniImage.offTime = 2f;

            MyItemSlot row = ToggleRow<MyItemSlot>("MyItemSlot");
            List(inn, menu.transform, "Items", row.gameObject);
            return inn;
        }

        /// <summary>What the hero wears (no toggle: it only shows the item).</summary>
        static MyItemSlot WornSlot(string name, Transform parent)
        {
            MyItemSlot s = B.AddUI<MyItemSlot>(name, parent);
            s.images = new[] { B.Image("Icon", s.transform) };
            return s;
        }

        /// <summary>The pub: talk and quest offer, Drink and Eat with their prices, the drink and meal animation.</summary>
        static PubPopup PubPopupObject(World w)
        {
            PubPopup pub = Screen<PubPopup>("PubPopup", w.canvas, true);
            Transform body = Body(pub);
            GameObject talk = B.UI("Talk", body);
            GameObject menu = Hidden("Menu", body);
            pub.contents = new[] { talk, menu };
            Button[] btns = Buttons(menu.transform, "Drink", "Eat");
            GameObject exp = Hidden("Exp", body);

            Text[] texts = new Text[11];
            texts[0] = B.Text("Talk", talk.transform);
            texts[3] = B.Text("Title", menu.transform);
            texts[4] = B.Text("Label", btns[0].transform);
            texts[5] = B.Text("Label", btns[1].transform);
            texts[6] = B.Text("Price", btns[0].transform);
            texts[7] = B.Text("Price", btns[1].transform);
            texts[8] = B.Text("Sign", menu.transform);
            texts[9] = B.Text("Exp", exp.transform);
            texts[10] = B.Text("Tip", exp.transform);
            pub.texts = Spare(texts, body);
            pub.images = new[] { B.Image("Npc", talk.transform) };
            pub.btns = new[] { B.Button("OK", talk.transform), btns[0], btns[1] };
            pub.pics = B.Sprites("pub", 2);
            pub.toggles = new[] { w.menu[3] };
            pub.exp = exp;
            pub.getQuest = GetQuestObject(talk.transform);
            pub.partyLvUp = w.lvUp;
            pub.aniImage = AniObject("PubAni", body, 2f);
            return pub;
        }

        /// <summary>
        /// The blacksmith: talk, the four tabs (toggles[1..4], each with an info panel), the result
        /// panel with Done, the forge animation; then its tab popups and the merge-all result.
        /// </summary>
        static BlacksmithPopup BlacksmithObjects(World w)
        {
            BlacksmithPopup s = Screen<BlacksmithPopup>("BlacksmithPopup", w.canvas, true);
            Transform body = Body(s);
            GameObject talk = B.UI("Talk", body);
            GameObject menu = Hidden("Menu", body);
            s.contents = new[] { talk, menu };
            ToggleGroup tabs = B.AddUI<ToggleGroup>("Tabs", menu.transform);
            string[] names = { "Compose", "Production", "Buy", "Sell" };
            Toggle[] toggles = new Toggle[5];
            toggles[0] = w.menu[2];
            Text[] texts = new Text[14];
            for (int i = 0; i < 4; i++)
            {
                toggles[i + 1] = B.Toggle(names[i], tabs.transform, tabs, i == 0);
                texts[i + 1] = B.Text("Label", toggles[i + 1].transform);
            }
            s.toggles = toggles;
            s.blackSmithInfo = new GameObject[4];
            for (int i = 0; i < 4; i++) s.blackSmithInfo[i] = B.UI("Info" + i, menu.transform);
            GameObject result = Hidden("Result", body);
            Button done = B.Button("Done", result.transform);

            texts[0] = B.Text("Title", menu.transform);
            texts[5] = B.Text("MergeLabel", s.blackSmithInfo[0].transform);
            texts[7] = B.Text("MergeInfo", s.blackSmithInfo[0].transform);
            texts[8] = B.Text("Label", done.transform);
            texts[9] = B.Text("Bonus", result.transform);
            texts[10] = B.Text("Item", result.transform);
            texts[11] = B.Text("Talk", talk.transform);
            texts[12] = B.Text("Tip", result.transform);
            texts[13] = B.Text("MergeAll", s.blackSmithInfo[0].transform);
            s.texts = Spare(texts, body);
            s.images = new[] { B.Image("Portrait", talk.transform), B.Image("ResultIcon", result.transform) };
            s.btns = new[] { done, B.Button("OK", talk.transform) };
            s.resultObj = result;
            s.aniImage = AniObject("Forge", body, 3f);

            ComposeObject(s.transform);
            ProductionObject(s.transform);
            BuyObject(s.transform);
            SellObject(s.transform);
            ComposeAllResultObject(w.canvas);
            return s;
        }

        /// <summary>Merge: the bag list of ComposeItemSlot rows, the three chosen slots, the price and the two buttons.</summary>
        static void ComposeObject(Transform parent)
        {
            ComposePopup c = Screen<ComposePopup>("Compose", parent, true);
            Transform body = Body(c);
            c.texts = new[] { B.Text("Price", body) };
            c.btns = Buttons(body, "ComposeButton", "ComposeAllButton");
            c.pics = B.Sprites("compose", 5);
            c.composeSlots = new[] { B.Image("Slot0", body), B.Image("Slot1", body), B.Image("Slot2", body) };

            ComposeItemSlot row = ToggleRow<ComposeItemSlot>("ComposeItemSlot");
            row.gameObject.AddComponent<EventTrigger>();
            row.images[0].gameObject.AddComponent<_2dxFX_GrayScale>().enabled = false;
            GameObject info = Hidden("Info", row.transform);
            row.images = new[] { row.images[0], info.AddComponent<Image>() };
            row.texts = new[] { B.Text("Name", row.transform), B.Text("Bonus", info.transform) };
            B.Set(c, "scrollRect", List(c, body, "ComposeItems", row.gameObject));
        }

        /// <summary>Crafting: the five material counts and one MaterialSlot row per recipe.</summary>
        static void ProductionObject(Transform parent)
        {
            ProductPopup p = Screen<ProductPopup>("Production", parent, true);
            Transform body = Body(p);
            Text[] texts = new Text[6];
            for (int i = 0; i < 5; i++) texts[i] = B.Text("Material" + i, body);
            texts[5] = B.Text("Label", body);
            p.texts = texts;
            p.materialsImage = B.Sprites("material", 5);

            GameObject g = B.UI("MaterialSlot");
            g.AddComponent<EventTrigger>();
            MaterialSlot row = g.AddComponent<MaterialSlot>();
            Button[] btns = Buttons(g.transform, "Product", "Left", "Right");
            GameObject info = Hidden("Info", g.transform);
            row.images = new[] { B.Image("Material0", g.transform), B.Image("Material1", g.transform), B.Image("Material2", g.transform),
                B.Image("Result", g.transform), info.AddComponent<Image>() };
            Text[] rowTexts = new Text[7];
            rowTexts[3] = B.Text("Label", btns[0].transform);
            rowTexts[4] = B.Text("Count", g.transform);
            rowTexts[5] = B.Text("Name", g.transform);
            rowTexts[6] = B.Text("Bonus", info.transform);
            row.texts = Spare(rowTexts, g.transform);
            row.btns = new[] { btns[0] };
            row.pics = B.Sprites("product", 2);
            B.Set(p, "scrollRect", List(p, body, "Recipes", g));
        }

        /// <summary>The shop: ItemSlotBuy rows, the detail panel with BuyButton, and AllBuyButton with the total.</summary>
        static void BuyObject(Transform parent)
        {
            BuyPopup b = Screen<BuyPopup>("Buy", parent, true);
            Transform body = Body(b);
            Button bg = B.Button("BlacksmithBG", body);
            GameObject detail = Hidden("Detail", body);
            Button buy = B.Button("BuyButton", detail.transform);
            Button all = B.Button("AllBuyButton", body);
            Text[] texts = new Text[9];
            texts[1] = B.Text("Price", detail.transform);
            texts[2] = B.Text("Name", detail.transform);
            texts[3] = B.Text("Info", detail.transform);
            texts[5] = B.Text("Item", detail.transform);
            texts[6] = B.Text("Bonus", detail.transform);
            texts[8] = B.Text("Total", all.transform);
            b.texts = Spare(texts, body);
            b.images = new[] { B.Image("Icon", detail.transform) };
            b.btns = new[] { buy, bg, all };
            b.pics = B.Sprites("buy", 2);
            b.buyObj = (RectTransform)detail.transform;
            List(b, body, "ShopItems", ToggleRow<ItemSlotBuy>("ItemSlotBuy").gameObject);
        }

        /// <summary>Selling: ItemSlotSell rows of the unworn items and the detail panel with SellButton.</summary>
        static void SellObject(Transform parent)
        {
            SellPopup s = Screen<SellPopup>("Sell", parent, true);
            Transform body = Body(s);
            B.Button("BlacksmithBG", body);
            GameObject detail = Hidden("Detail", body);
            Button sell = B.Button("SellButton", detail.transform);
            s.texts = new[] { B.Text("Text0", body), B.Text("Price", detail.transform), B.Text("Item", detail.transform), B.Text("Bonus", detail.transform) };
            s.btns = new[] { sell };
            s.sellObj = (RectTransform)detail.transform;
            List(s, body, "BagItems", ToggleRow<ItemSlotSell>("ItemSlotSell").gameObject);
        }

        /// <summary>The merge-all result: one icon per item made, and Done.</summary>
        static void ComposeAllResultObject(Transform canvas)
        {
            ComposeAllResult r = Screen<ComposeAllResult>("ComposeAllResult", canvas, true);
            Transform body = Body(r);
            Button done = B.Button("Done", body);
            r.texts = new[] { B.Text("Label", done.transform) };
            r.btns = new[] { done };
            List(r, body, "ResultItems", B.Image("ResultItem", null).gameObject);
        }

        /// <summary>
        /// The training ground: talk, the CombatToggle and SurviveToggle pages, the result with Done,
        /// the training animation; then the combat (trainings 0-3) and survival (4-8) lists.
        /// </summary>
        static TrainingPopup TrainingObjects(World w)
        {
            TrainingPopup t = Screen<TrainingPopup>("TrainingPopup", w.canvas, true);
            Transform body = Body(t);
            GameObject talk = B.UI("Talk", body);
            GameObject menu = Hidden("Menu", body);
            t.contents = new[] { talk, menu };
            Toggle combat = B.Toggle("CombatToggle", menu.transform, null, true);
            Toggle survive = B.Toggle("SurviveToggle", menu.transform);
            t.trainingInfo = new[] { B.UI("CombatInfo", menu.transform), B.UI("SurviveInfo", menu.transform) };
            GameObject result = Hidden("Result", body);
            Button done = B.Button("Done", result.transform);
            ObjSetAni ani = AniObject("TrainingAni", body, 2f);

            Text[] texts = new Text[8];
            texts[0] = B.Text("Talk", talk.transform);
            texts[1] = B.Text("Title", menu.transform);
            texts[2] = B.Text("Label", combat.transform);
            texts[3] = B.Text("Label", survive.transform);
            texts[4] = B.Text("Name", result.transform);
            texts[5] = B.Text("Info", result.transform);
            texts[6] = B.Text("Label", done.transform);
            texts[7] = B.Text("Tip", ani.transform);
            t.texts = texts;
            t.images = new[] { B.Image("Portrait", talk.transform) };
            t.btns = new[] { B.Button("OK", talk.transform), done };
            t.toggles = new[] { combat, survive, w.menu[1] };
            t.resultObj = result;
            t.aniImage = ani;
            t.aniFrameSound = ani.gameObject.AddComponent<AniFrameSound>();

            CombatPopup c = B.AddUI<CombatPopup>("CombatPopup", t.transform);
            c.combats = B.Sprites("combat", 4);
            c.combatScroll = c.gameObject;
            List(c, c.transform, "CombatList", TrainingRow());
            SurviverPopup s = B.AddUI<SurviverPopup>("SurviverPopup", t.transform);
            s.combats = B.Sprites("survive", 9);
            List(s, s.transform, "SurviveList", TrainingRow());
            return t;
        }

        /// <summary>A training row: effect now and after, price, name, description, and the "Training" button.</summary>
        static GameObject TrainingRow()
        {
            GameObject g = B.UI("TrainingKind");
            TrainingKind k = g.AddComponent<TrainingKind>();
            Button train = B.Button("Training", g.transform);
            k.texts = new[] { B.Text("Effect", g.transform), B.Text("Price", train.transform), B.Text("Name", g.transform), B.Text("Info", g.transform) };
            k.images = new[] { B.Image("Icon", g.transform) };
            k.btns = new[] { train };
            k.pics = B.Sprites("training", 2);
            return g;
        }
    }
}
