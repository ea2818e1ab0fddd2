// EndlessChoiceScene: the hero choice (EndlessTowerPopup with one EndlessTowerList row per hero, the
// hero info EndlessHeroInfo, the how-to-play tip), the ranking (EndlessScorePopup with SteamRecord
// rows) and the exit question (ESCPopup).
// EndlessScene: the battle objects the run shares with InGameScene, plus EndlessGameManager with its
// references, EndlessRescue (RescuePool, RescuePlayer template), EndlessPool (EndlessScore template)
// and the result popup EndlessGamePopup with SteamRecord rows.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void RegisterEndless()
        {
            UnityEngine.Engine.RegisterScene("EndlessChoiceScene", EndlessChoiceScene);
        }

        static void EndlessChoiceScene()
        {
            B.Basics();
            Transform canvas = Canvas();

            EndlessTowerPopup tower = Screen<EndlessTowerPopup>("EndlessTowerPopup", canvas);
            Transform t = tower.transform;
            Button[] buttons = Buttons(t, "OKBtn", "CancelBtn", "EndlessTipBtn", "Exit");
            GameObject tip = Hidden("EndlessTip", t);
            Button close = B.Button("EndlessTipCloseBtn", tip.transform);
            tower.texts = new[]
            {
                B.Text("Title", t), B.Text("Label", buttons[1].transform), B.Text("Label", buttons[0].transform), B.Text("Text3", t),
                B.Text("Text4", t), B.Text("Label", buttons[2].transform), B.Text("Title", tip.transform), B.Text("Label", close.transform),
            };
            tower.images = new[] { B.Image("Select", t) };
            tower.images[0].gameObject.SetActive(false);
            tower.pics = B.Sprites("heroIcon", HeroCount);
            tower.scrollcontent = (RectTransform)B.UI("Heroes", t).transform;
            tower.scrollslot = B.Prefab(HeroRow());
            B.Set(tower, "endlessTip", tip);

            EndlessHeroInfo info = Screen<EndlessHeroInfo>("EndlessHeroInfo", t, true);
            Transform body = Body(info);
            info.images = new[] { B.Image("Portrait", body) };
            info.texts = new[] { B.Text("Name", body), B.Text("Weapon", body), B.Text("Armor", body), B.Text("Attack", body), B.Text("Skill", body) };
            info.pics = B.Sprites("heroIcon", HeroCount);
            System.Array.Resize(ref info.pics, 2 * HeroCount);
            System.Array.Copy(B.Sprites("heroIllust", HeroCount), 0, info.pics, HeroCount, HeroCount);
            B.Set(tower, "endlessHeroInfo", info);

            EndlessScorePopup ranking = Screen<EndlessScorePopup>("EndlessScorePopup", canvas);
            ranking.scrollcontent = (RectTransform)B.UI("Ranking", ranking.transform).transform;
            ranking.scrollslot = B.Prefab(RecordRow());

            ESCPopup esc = Screen<ESCPopup>("ESCPopup", canvas, true);
            esc.texts = B.Texts(Body(esc), "Text", 3);
            Buttons(Body(esc), "YesButton", "NoButton");
        }

        /// <summary>A hero of the choice list: the icon on the row's button, the lock on top (hidden).</summary>
        static GameObject HeroRow()
        {
            EndlessTowerList row = B.AddUI<EndlessTowerList>("Hero");
            Image icon = row.gameObject.AddComponent<Image>();
            Button b = row.gameObject.AddComponent<Button>();
            b.targetGraphic = icon;
            Image lockImage = B.Image("Lock", row.transform);
            lockImage.gameObject.SetActive(false);
            row.images = new[] { icon, lockImage };
            row.btns = new[] { b };
            return row.gameObject;
        }

        /// <summary>A ranking row: avatar, name, score and rank.</summary>
        static GameObject RecordRow()
        {
            SteamRecord row = B.AddUI<SteamRecord>("Record");
            row.images = new[] { B.Image("Avatar", row.transform) };
            row.texts = new[] { B.Text("Name", row.transform), B.Text("Score", row.transform), B.Text("Rank", row.transform) };
            return row.gameObject;
        }
    }
}
