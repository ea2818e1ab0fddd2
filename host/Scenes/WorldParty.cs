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
            // Buttons are built first because three labels and both fare texts are parented to
            // them. The btns order is GamePlay, Back, Carriage.
            Button[] btns = Buttons(body, "GamePlayButton", "BackButton", "CarriageBtn");
            // Text order: 0-2 are the button labels, 3 the destination, 4 the talk, 5 the picked
            // count, and 6 and 7 the fare label and fare, both on the carriage button.
            m.texts = new[]
            {
                Build.Text("Label", btns[0].transform), Build.Text("Label", btns[1].transform), Build.Text("Label", btns[2].transform),
                Build.Text("Destination", body), Build.Text("Talk", body), Build.Text("Count", body), Build.Text("FareLabel", btns[2].transform),
                Build.Text("Fare", btns[2].transform)
            };
            m.images = new[] { Build.Image("Hero", body) };
            m.btns = btns;
            m.pics = Build.Sprites("party", 9);

            MyUnitSlot row = ToggleRow<MyUnitSlot>("MyUnitSlot");
            row.gameObject.AddComponent<EventTrigger>();
            // The row's first image gets a grey filter that starts disabled.
            row.images[0].gameObject.AddComponent<_2dxFX_GrayScale>().enabled = false;
            GameObject dlc = Hidden("DLC", row.transform);
            // images is rebuilt as [the row's first image, the hidden DLC image], so any further
            // images ToggleRow made are no longer listed.
            row.images = new[] { row.images[0], dlc.AddComponent<Image>() };
            GameObject talk = Hidden("Talk", row.transform);
            row.talkObj = talk.AddComponent<ObjActiveOff>();
            row.talkObj.offTime = 2f;
            GameObject info = Hidden("UnitInfo", row.transform);
            // Text order: the talk line inside the Talk object (offTime 2), then the level, then
            // the info inside the hidden UnitInfo panel.
            row.texts = new[] { Build.Text("Text", talk.transform), Build.Text("Lv", row.transform), Build.Text("Info", info.transform) };
            Build.Set(row, "unitInfo", info);
            // List builds the hero list from this row template, and the scroll rect it returns is
            // stored in the popup's scrollRect field.
            Build.Set(m, "scrollRect", List(m, body, "Units", row.gameObject));
            return m;
        }

        /// <summary>
        /// The collections: CollectionBtn (on the HUD), DoneBtn, the HeroToggle and MonsterToggle tabs,
        /// the hero list with its info panel, and the monster list.
        /// </summary>
        static void CollectionObjects(World w)
        {
            CollectionPopup c = Screen<CollectionPopup>("CollectionPopup", w.canvas, true);
            // The collection button is kept in World because TutorialObject locks it along with
            // the HUD buttons, so this method must run before TutorialObject.
            w.collectionButton = Build.Button("CollectionBtn", c.transform);
            Transform body = Body(c);
            Button done = Build.Button("DoneBtn", body);
            ToggleGroup kinds = Build.AddUI<ToggleGroup>("Kinds", body);
            // HeroToggle gets the true argument and MonsterToggle does not; both share the Kinds
            // group.
            Toggle heroes = Build.Toggle("HeroToggle", kinds.transform, kinds, true);
            Toggle monsters = Build.Toggle("MonsterToggle", kinds.transform, kinds);
            c.texts = new[] { Build.Text("Title", body), Build.Text("Label", done.transform), Build.Text("Label", heroes.transform), Build.Text("Label", monsters.transform) };

            HeroCollectionPopup h = Screen<HeroCollectionPopup>("HeroCollection", body, true);
            // The hero list's popup panel is switched on here, as soon as it is built.
            h.popuppanel.SetActive(true);
            GameObject heroInfo = Hidden("HeroInfo", h.transform);
            Button ok = Build.Button("OkBtn", heroInfo.transform);
            h.texts = new[] { Build.Text("Label", ok.transform), Build.Text("Name", heroInfo.transform), Build.Text("Weapon", heroInfo.transform),
                Build.Text("Armor", heroInfo.transform), Build.Text("Attack", heroInfo.transform), Build.Text("Skill", heroInfo.transform) };
            h.images = new[] { Build.Image("Portrait", heroInfo.transform) };
            // There are two sprites per hero: 2 * 22 = 44.
            h.pics = Build.Sprites("heroCollection", 2 * HeroCount);
            Build.Set(h, "heroInfo", heroInfo);
            // The hero row template has no parent. Its images are the icon and a hidden Lock
            // image, and its only button is the row itself.
            Button heroRow = Build.Button("HeroCollectionList", null);
            HeroCollectionList list = heroRow.gameObject.AddComponent<HeroCollectionList>();
            list.images = new[] { Build.Image("Icon", heroRow.transform), Hidden("Lock", heroRow.transform).AddComponent<Image>() };
            list.btns = new[] { heroRow };
            List(h, Body(h), "HeroList", heroRow.gameObject);

            EnemyCollectionPopup e = Screen<EnemyCollectionPopup>("MonsterCollection", body, true);
            // The monster picture count is read from the DataManager's enemy table at build time,
            // so that table must already be loaded when this scene is built.
            e.pics = Build.Sprites("monster", Singleton<DataManager>.instence.unitData.enemyStat.Length);
            List(e, Body(e), "MonsterList", MonsterRow(null).gameObject);
            // collections lists the hero popup, then the monster popup. w.monsters is kept for
            // ResultPopupObject, which runs after this method.
            Build.Set(c, "collections", new baseui[] { h, e });
            w.monsters = e;
        }

        /// <summary>A monster row: its picture, its name and its description ("?" until seen).</summary>
        static EnemyCollectionList MonsterRow(Transform parent)
        {
            // With a null parent the row is a list template. ResultPopupObject also builds one of
            // these rows under its defeat guide.
            GameObject g = Build.UI("EnemyCollectionList", parent);
            EnemyCollectionList row = g.AddComponent<EnemyCollectionList>();
            row.images = new[] { Build.Image("Icon", g.transform) };
            // Name is texts[0] and Info is texts[1].
            row.texts = new[] { Build.Text("Name", g.transform), Build.Text("Info", g.transform) };
            return row;
        }
    }
}
