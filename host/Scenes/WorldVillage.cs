// WorldScene's village popups: the inn (rest, talk, equipment with its MyItemSlot rows), the pub
// (drink, meal), the blacksmith (talk, the Compose/Production/Buy/Sell tabs with their rows and the
// merge-all result) and the training ground (talk, the combat and survival lists of TrainingKind
// rows). Each popup's talk page is contents[0], its menu contents[1]. The code finds the smith's tab
// popups and the training lists by name while their parent is closed, so their objects sit outside
// the parent's panel; what they show (the tab popups' panels, the lists' rows) sits inside it.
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
            for (int i = 0; i < texts.Length; i++) if (texts[i] == null) texts[i] = Build.Text("Text" + i, parent);
            return texts;
        }

        static Image[] Spare(Image[] images, Transform parent)
        {
            for (int i = 0; i < images.Length; i++) if (images[i] == null) images[i] = Build.Image("Image" + i, parent);
            return images;
        }

        /// <summary>A list row template whose Toggle is on its root and is toggles[0]; images[0] is its icon.</summary>
        static T ToggleRow<T>(string name) where T : baseui
        {
            Toggle toggle = Build.Toggle(name, null);
            T row = toggle.gameObject.AddComponent<T>();
            row.toggles = new[] { toggle };
            row.images = new[] { Build.Image("Icon", toggle.transform) };
            return row;
        }

        /// <summary>The scroll list of a popup: a ScrollRect holding the row parent named content.</summary>
        static ScrollRect List(baseui owner, Transform parent, string content, GameObject template)
        {
            ScrollRect scroll = Build.AddUI<ScrollRect>(content + "Scroll", parent);
            owner.scrollcontent = (RectTransform)Build.UI(content, scroll.transform).transform;
            scroll.content = owner.scrollcontent;
            owner.scrollslot = Build.Prefab(template);
            return scroll;
        }

        /// <summary>The "quest received" badge of a talk.</summary>
        static GetQuest GetQuestObject(Transform parent)
        {
            GameObject g = Hidden("GetQuest", parent);
            GetQuest q = g.AddComponent<GetQuest>();
            q.currentQuestImage = Build.Image("Quest", g.transform);
            return q;
        }

        /// <summary>An animation that hides itself after offTime; child 1 holds its Animator.</summary>
        static ObjSetAni AniObject(string name, Transform parent, float offTime)
        {
            GameObject g = Hidden(name, parent);
            Build.Image("Bg", g.transform);
            Build.UI("Actor", g.transform, typeof(Animator));
            ObjSetAni a = g.AddComponent<ObjSetAni>();
            a.offTime = offTime;
            return a;
        }

        /// <summary>The inn: greeting and rest talk, Rest, the hero's equipment with the item list and the wear panel.</summary>
        static InnPopup InnPopupObject(World w)
        {
            InnPopup inn = Screen<InnPopup>("InnPopup", w.canvas, true);
            Transform body = Body(inn);
            GameObject talk = Build.UI("Talk", body);
            GameObject menu = Hidden("Menu", body);
            inn.contents = new[] { talk, menu };
            Button innBG = Build.Button("InnBG", menu.transform);
            Button[] btns = Buttons(menu.transform, "Rest", "LeftArrow", "RightArrow");
            GameObject wear = Hidden("Wear", menu.transform);
            Button wearButton = Build.Button("WearButton", wear.transform);
            GameObject exp = Hidden("Exp", body);

            Text[] texts = new Text[17];
            texts[2] = Build.Text("Kind", menu.transform);
            texts[3] = Build.Text("EquipLabel", menu.transform);
            texts[4] = Build.Text("Hero", menu.transform);
            texts[5] = Build.Text("Label", btns[0].transform);
            texts[6] = Build.Text("RestState", menu.transform);
            texts[8] = Build.Text("Talk", talk.transform);
            texts[9] = Build.Text("Exp", exp.transform);
            texts[10] = Build.Text("ItemName", wear.transform);
            texts[11] = Build.Text("ItemInfo", wear.transform);
            texts[12] = Build.Text("Label", wearButton.transform);
            texts[14] = Build.Text("Tip", exp.transform);
            texts[15] = Build.Text("Price", menu.transform);
            texts[16] = Build.Text("Stats", menu.transform);
            inn.texts = Spare(texts, body);
            Image[] images = new Image[6];
            images[2] = Build.Image("HeroIllust", menu.transform);
            images[3] = Build.Image("UnitIcon", menu.transform);
            images[4] = Build.Image("Npc", talk.transform);
            images[5] = Build.Image("Place", menu.transform);
            inn.images = Spare(images, body);
            inn.pics = Build.Sprites("inn", 6);
            inn.btns = new[] { btns[0], btns[1], btns[2], Build.Button("OK", talk.transform) };
            inn.toggles = new[] { w.menu[0] };
            inn.wearObj = (RectTransform)wear.transform;
            inn.exp = exp;
            inn.getQuest = GetQuestObject(talk.transform);
            inn.partyLvUp = w.lvUp;
            inn.myItemSlot = new[] { WornSlot("Sword", menu.transform), WornSlot("Armor", menu.transform) };
            GameObject tier = Hidden("TierEffect", menu.transform);
            tier.AddComponent<ObjActiveOff>().offTime = 1f;
            inn.tierEffect = tier;
            Build.Set(inn, "tierEffectAni", tier.AddComponent<Animator>());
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
            MyItemSlot s = Build.AddUI<MyItemSlot>(name, parent);
            s.images = new[] { Build.Image("Icon", s.transform) };
            return s;
        }

        /// <summary>The pub: talk and quest offer, Drink and Eat with their prices, the drink and meal animation.</summary>
        static PubPopup PubPopupObject(World w)
        {
            PubPopup pub = Screen<PubPopup>("PubPopup", w.canvas, true);
            Transform body = Body(pub);
            GameObject talk = Build.UI("Talk", body);
            GameObject menu = Hidden("Menu", body);
            pub.contents = new[] { talk, menu };
            Button[] btns = Buttons(menu.transform, "Drink", "Eat");
            GameObject exp = Hidden("Exp", body);

            Text[] texts = new Text[11];
            texts[0] = Build.Text("Talk", talk.transform);
            texts[3] = Build.Text("Title", menu.transform);
            texts[4] = Build.Text("Label", btns[0].transform);
            texts[5] = Build.Text("Label", btns[1].transform);
            texts[6] = Build.Text("Price", btns[0].transform);
            texts[7] = Build.Text("Price", btns[1].transform);
            texts[8] = Build.Text("Sign", menu.transform);
            texts[9] = Build.Text("Exp", exp.transform);
            texts[10] = Build.Text("Tip", exp.transform);
            pub.texts = Spare(texts, body);
            pub.images = new[] { Build.Image("Npc", talk.transform) };
            pub.btns = new[] { Build.Button("OK", talk.transform), btns[0], btns[1] };
            pub.pics = Build.Sprites("pub", 2);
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
            GameObject talk = Build.UI("Talk", body);
            GameObject menu = Hidden("Menu", body);
            s.contents = new[] { talk, menu };
            // Created before the tab toggles of the same names, so that the name finds the popup.
            ComposeObject(s.transform, menu.transform);
            ProductionObject(s.transform, menu.transform);
            BuyObject(s.transform, menu.transform);
            SellObject(s.transform, menu.transform);
            ToggleGroup tabs = Build.AddUI<ToggleGroup>("Tabs", menu.transform);
            string[] names = { "Compose", "Production", "Buy", "Sell" };
            Toggle[] toggles = new Toggle[5];
            toggles[0] = w.menu[2];
            Text[] texts = new Text[14];
            for (int i = 0; i < 4; i++)
            {
                toggles[i + 1] = Build.Toggle(names[i], tabs.transform, tabs, i == 0);
                texts[i + 1] = Build.Text("Label", toggles[i + 1].transform);
            }
            s.toggles = toggles;
            s.blackSmithInfo = new GameObject[4];
            for (int i = 0; i < 4; i++) s.blackSmithInfo[i] = Build.UI("Info" + i, menu.transform);
            GameObject result = Hidden("Result", body);
            Button done = Build.Button("Done", result.transform);

            texts[0] = Build.Text("Title", menu.transform);
            texts[5] = Build.Text("MergeLabel", s.blackSmithInfo[0].transform);
            texts[7] = Build.Text("MergeInfo", s.blackSmithInfo[0].transform);
            texts[8] = Build.Text("Label", done.transform);
            texts[9] = Build.Text("Bonus", result.transform);
            texts[10] = Build.Text("Item", result.transform);
            texts[11] = Build.Text("Talk", talk.transform);
            texts[12] = Build.Text("Tip", result.transform);
            texts[13] = Build.Text("MergeAll", s.blackSmithInfo[0].transform);
            s.texts = Spare(texts, body);
            s.images = new[] { Build.Image("Portrait", talk.transform), Build.Image("ResultIcon", result.transform) };
            s.btns = new[] { done, Build.Button("OK", talk.transform) };
            s.resultObj = result;
            s.aniImage = AniObject("Forge", body, 3f);

            ComposeAllResultObject(w.canvas);
            return s;
        }

        /// <summary>
        /// A smith tab popup: its object under the smith (found by name), its panel on the smith's
        /// menu page. Every button on the panel is in the popup's btns, which wires them to it.
        /// </summary>
        static T Tab<T>(string name, Transform parent, Transform shown) where T : baseui
        {
            T tab = Screen<T>(name, parent, true);
            tab.popuppanel.name = name + "Panel";
            tab.popuppanel.transform.SetParent(shown, false);
            return tab;
        }

        /// <summary>Merge: the bag list of ComposeItemSlot rows, the three chosen slots, the price and the two buttons.</summary>
        static void ComposeObject(Transform parent, Transform shown)
        {
            ComposePopup c = Tab<ComposePopup>("Compose", parent, shown);
            Transform body = Body(c);
            c.texts = new[] { Build.Text("Price", body) };
            c.btns = Buttons(body, "ComposeButton", "ComposeAllButton");
            c.pics = Build.Sprites("compose", 5);
            c.composeSlots = new[] { Build.Image("Slot0", body), Build.Image("Slot1", body), Build.Image("Slot2", body) };

            ComposeItemSlot row = ToggleRow<ComposeItemSlot>("ComposeItemSlot");
            row.gameObject.AddComponent<EventTrigger>();
            row.images[0].gameObject.AddComponent<_2dxFX_GrayScale>().enabled = false;
            GameObject info = Hidden("Info", row.transform);
            row.images = new[] { row.images[0], info.AddComponent<Image>() };
            row.texts = new[] { Build.Text("Name", row.transform), Build.Text("Bonus", info.transform) };
            Build.Set(c, "scrollRect", List(c, body, "ComposeItems", row.gameObject));
        }

        /// <summary>Crafting: the five material counts and one MaterialSlot row per recipe.</summary>
        static void ProductionObject(Transform parent, Transform shown)
        {
            ProductPopup p = Tab<ProductPopup>("Production", parent, shown);
            Transform body = Body(p);
            Text[] texts = new Text[6];
            for (int i = 0; i < 5; i++) texts[i] = Build.Text("Material" + i, body);
            texts[5] = Build.Text("Label", body);
            p.texts = texts;
            p.materialsImage = Build.Sprites("material", 5);

            GameObject g = Build.UI("MaterialSlot");
            g.AddComponent<EventTrigger>();
            MaterialSlot row = g.AddComponent<MaterialSlot>();
            Button[] btns = Buttons(g.transform, "Product", "Left", "Right");
            GameObject info = Hidden("Info", g.transform);
            row.images = new[] { Build.Image("Material0", g.transform), Build.Image("Material1", g.transform), Build.Image("Material2", g.transform),
                Build.Image("Result", g.transform), info.AddComponent<Image>() };
            Text[] rowTexts = new Text[7];
            rowTexts[3] = Build.Text("Label", btns[0].transform);
            rowTexts[4] = Build.Text("Count", g.transform);
            rowTexts[5] = Build.Text("Name", g.transform);
            rowTexts[6] = Build.Text("Bonus", info.transform);
            row.texts = Spare(rowTexts, g.transform);
            row.btns = new[] { btns[0] };
            row.pics = Build.Sprites("product", 2);
            Build.Set(p, "scrollRect", List(p, body, "Recipes", g));
        }

        /// <summary>The shop: ItemSlotBuy rows, the detail panel with BuyButton, and AllBuyButton with the total.</summary>
        static void BuyObject(Transform parent, Transform shown)
        {
            BuyPopup b = Tab<BuyPopup>("Buy", parent, shown);
            Transform body = Body(b);
            Button bg = Build.Button("BlacksmithBG", body);
            GameObject detail = Hidden("Detail", body);
            Button buy = Build.Button("BuyButton", detail.transform);
            Button all = Build.Button("AllBuyButton", body);
            Text[] texts = new Text[9];
            texts[1] = Build.Text("Price", detail.transform);
            texts[2] = Build.Text("Name", detail.transform);
            texts[3] = Build.Text("Info", detail.transform);
            texts[5] = Build.Text("Item", detail.transform);
            texts[6] = Build.Text("Bonus", detail.transform);
            texts[8] = Build.Text("Total", all.transform);
            b.texts = Spare(texts, body);
            b.images = new[] { Build.Image("Icon", detail.transform) };
            b.btns = new[] { buy, bg, all };
            b.pics = Build.Sprites("buy", 2);
            b.buyObj = (RectTransform)detail.transform;
            List(b, body, "ShopItems", ToggleRow<ItemSlotBuy>("ItemSlotBuy").gameObject);
        }

        /// <summary>Selling: ItemSlotSell rows of the unworn items and the detail panel with SellButton.</summary>
        static void SellObject(Transform parent, Transform shown)
        {
            SellPopup s = Tab<SellPopup>("Sell", parent, shown);
            Transform body = Body(s);
            Button bg = Build.Button("BlacksmithBG", body);
            GameObject detail = Hidden("Detail", body);
            Button sell = Build.Button("SellButton", detail.transform);
            s.texts = new[] { Build.Text("Text0", body), Build.Text("Price", detail.transform), Build.Text("Item", detail.transform), Build.Text("Bonus", detail.transform) };
            s.btns = new[] { sell, bg };
            s.sellObj = (RectTransform)detail.transform;
            List(s, body, "BagItems", ToggleRow<ItemSlotSell>("ItemSlotSell").gameObject);
        }

        /// <summary>The merge-all result: one icon per item made, and Done.</summary>
        static void ComposeAllResultObject(Transform canvas)
        {
            ComposeAllResult r = Screen<ComposeAllResult>("ComposeAllResult", canvas, true);
            Transform body = Body(r);
            Button done = Build.Button("Done", body);
            r.texts = new[] { Build.Text("Label", done.transform) };
            r.btns = new[] { done };
            List(r, body, "ResultItems", Build.Image("ResultItem", null).gameObject);
        }

        /// <summary>
        /// The training ground: talk, the CombatToggle and SurviveToggle pages, the result with Done,
        /// the training animation; then the combat (trainings 0-3) and survival (4-8) lists.
        /// </summary>
        static TrainingPopup TrainingObjects(World w)
        {
            TrainingPopup t = Screen<TrainingPopup>("TrainingPopup", w.canvas, true);
            Transform body = Body(t);
            GameObject talk = Build.UI("Talk", body);
            GameObject menu = Hidden("Menu", body);
            t.contents = new[] { talk, menu };
            Toggle combat = Build.Toggle("CombatToggle", menu.transform, null, true);
            Toggle survive = Build.Toggle("SurviveToggle", menu.transform);
            t.trainingInfo = new[] { Build.UI("CombatInfo", menu.transform), Build.UI("SurviveInfo", menu.transform) };
            GameObject result = Hidden("Result", body);
            Button done = Build.Button("Done", result.transform);
            ObjSetAni ani = AniObject("TrainingAni", body, 2f);

            Text[] texts = new Text[8];
            texts[0] = Build.Text("Talk", talk.transform);
            texts[1] = Build.Text("Title", menu.transform);
            texts[2] = Build.Text("Label", combat.transform);
            texts[3] = Build.Text("Label", survive.transform);
            texts[4] = Build.Text("Name", result.transform);
            texts[5] = Build.Text("Info", result.transform);
            texts[6] = Build.Text("Label", done.transform);
            texts[7] = Build.Text("Tip", ani.transform);
            t.texts = texts;
            t.images = new[] { Build.Image("Portrait", talk.transform) };
            t.btns = new[] { Build.Button("OK", talk.transform), done };
            t.toggles = new[] { combat, survive, w.menu[1] };
            t.resultObj = result;
            t.aniImage = ani;
            t.aniFrameSound = ani.gameObject.AddComponent<AniFrameSound>();

            CombatPopup c = Build.AddUI<CombatPopup>("CombatPopup", t.transform);
            c.combats = Build.Sprites("combat", 4);
            c.combatScroll = List(c, t.trainingInfo[0].transform, "CombatList", TrainingRow()).gameObject;
            SurviverPopup s = Build.AddUI<SurviverPopup>("SurviverPopup", t.transform);
            s.combats = Build.Sprites("survive", 9);
            List(s, t.trainingInfo[1].transform, "SurviveList", TrainingRow());
            return t;
        }

        /// <summary>A training row: effect now and after, price, name, description, and the "Training" button.</summary>
        static GameObject TrainingRow()
        {
            GameObject g = Build.UI("TrainingKind");
            TrainingKind k = g.AddComponent<TrainingKind>();
            Button train = Build.Button("Training", g.transform);
            k.texts = new[] { Build.Text("Effect", g.transform), Build.Text("Price", train.transform), Build.Text("Name", g.transform), Build.Text("Info", g.transform) };
            k.images = new[] { Build.Image("Icon", g.transform) };
            k.btns = new[] { train };
            k.pics = Build.Sprites("training", 2);
            return g;
        }
    }
}
