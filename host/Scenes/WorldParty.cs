// WorldScene's party pick (MyUnitPopup with one MyUnitSlot row per hero, opened by a hero bubble)
// and the collections (CollectionPopup with its hero and monster lists).
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The party pick: the bubble's hero and talk, the destination, the "picked/cap" count, the
        /// carriage fare, btns [GamePlayButton, BackButton, CarriageBtn], and the hero rows ("Units/0"...).
        /// </summary>
        static MyUnitPopup MyUnitPopupObject(World w)
        {
            MyUnitPopup m = Screen<MyUnitPopup>("MyUnitPopup", w.canvas, true);
            Transform body = Body(m);
            Button[] btns = Buttons(body, "GamePlayButton", "BackButton", "CarriageBtn");
            m.texts = new[]
            {
                B.Text("Label", btns[0].transform), B.Text("Label", btns[1].transform), B.Text("Label", btns[2].transform),
                B.Text("Destination", body), B.Text("Talk", body), B.Text("Count", body), B.Text("FareLabel", btns[2].transform),
                B.Text("Fare", btns[2].transform)
            };
            m.images = new[] { B.Image("Hero", body) };
            m.btns = btns;
            m.pics = B.Sprites("party", 9);

            MyUnitSlot row = ToggleRow<MyUnitSlot>("MyUnitSlot");
            row.gameObject.AddComponent<EventTrigger>();
            row.images[0].gameObject.AddComponent<_2dxFX_GrayScale>().enabled = false;
            GameObject dlc = Hidden("DLC", row.transform);
            row.images = new[] { row.images[0], dlc.AddComponent<Image>() };
            GameObject talk = Hidden("Talk", row.transform);
            row.talkObj = talk.AddComponent<ObjActiveOff>();
            row.talkObj.offTime = 2f;
            GameObject info = Hidden("UnitInfo", row.transform);
            row.texts = new[] { B.Text("Text", talk.transform), B.Text("Lv", row.transform), B.Text("Info", info.transform) };
            B.Set(row, "unitInfo", info);
            B.Set(m, "scrollRect", List(m, body, "Units", row.gameObject));
            return m;
        }

        /// <summary>
        /// The collections: CollectionBtn (on the HUD), DoneBtn, the HeroToggle and MonsterToggle tabs,
        /// the hero list with its info panel, and the monster list.
        /// </summary>
        static void CollectionObjects(World w)
        {
            CollectionPopup c = Screen<CollectionPopup>("CollectionPopup", w.canvas, true);
            w.collectionButton = B.Button("CollectionBtn", c.transform);
            Transform body = Body(c);
            Button done = B.Button("DoneBtn", body);
            ToggleGroup kinds = B.AddUI<ToggleGroup>("Kinds", body);
            Toggle heroes = B.Toggle("HeroToggle", kinds.transform, kinds, true);
            Toggle monsters = B.Toggle("MonsterToggle", kinds.transform, kinds);
            c.texts = new[] { B.Text("Title", body), B.Text("Label", done.transform), B.Text("Label", heroes.transform), B.Text("Label", monsters.transform) };

            HeroCollectionPopup h = Screen<HeroCollectionPopup>("HeroCollection", body, true);
            h.popuppanel.SetActive(true);
            GameObject heroInfo = Hidden("HeroInfo", h.transform);
            Button ok = B.Button("OkBtn", heroInfo.transform);
            h.texts = new[] { B.Text("Label", ok.transform), B.Text("Name", heroInfo.transform), B.Text("Weapon", heroInfo.transform),
                B.Text("Armor", heroInfo.transform), B.Text("Attack", heroInfo.transform), B.Text("Skill", heroInfo.transform) };
            h.images = new[] { B.Image("Portrait", heroInfo.transform) };
            h.pics = B.Sprites("heroCollection", 2 * HeroCount);
            B.Set(h, "heroInfo", heroInfo);
            Button heroRow = B.Button("HeroCollectionList", null);
            HeroCollectionList list = heroRow.gameObject.AddComponent<HeroCollectionList>();
            list.images = new[] { B.Image("Icon", heroRow.transform), Hidden("Lock", heroRow.transform).AddComponent<Image>() };
            list.btns = new[] { heroRow };
            List(h, Body(h), "HeroList", heroRow.gameObject);

            EnemyCollectionPopup e = Screen<EnemyCollectionPopup>("MonsterCollection", body, true);
            e.pics = B.Sprites("monster", Singleton<DataManager>.instence.unitData.enemyStat.Length);
            List(e, Body(e), "MonsterList", MonsterRow(null).gameObject);
            B.Set(c, "collections", new baseui[] { h, e });
            w.monsters = e;
        }

        /// <summary>A monster row: its picture, its name and its description ("?" until seen).</summary>
        static EnemyCollectionList MonsterRow(Transform parent)
        {
            GameObject g = B.UI("EnemyCollectionList", parent);
            EnemyCollectionList row = g.AddComponent<EnemyCollectionList>();
            row.images = new[] { B.Image("Icon", g.transform) };
            row.texts = new[] { B.Text("Name", g.transform), B.Text("Info", g.transform) };
            return row;
        }
    }
}
