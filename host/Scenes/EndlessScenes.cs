// EndlessChoiceScene: the hero choice (EndlessTowerPopup with one EndlessTowerList row per hero, the
// hero info EndlessHeroInfo, the how-to-play tip), the ranking (EndlessScorePopup with SteamRecord
// rows) and the exit question (ESCPopup).
// EndlessScene: the battle objects the run shares with InGameScene, plus EndlessGameManager with its
// references, EndlessRescue (RescuePool, RescuePlayer template), EndlessPool (EndlessScore template)
// and the result popup EndlessGamePopup with SteamRecord rows.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void RegisterEndless()
        {
            UnityEngine.Engine.RegisterScene("EndlessChoiceScene", EndlessChoiceScene);
            UnityEngine.Engine.RegisterScene("EndlessScene", EndlessScene);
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
            info.pics = B.Sprites("heroIcon", HeroCount).Concat(B.Sprites("heroIllust", HeroCount)).ToArray();
            B.Set(tower, "endlessHeroInfo", info);

            EndlessScorePopup ranking = Screen<EndlessScorePopup>("EndlessScorePopup", canvas);
            ranking.scrollcontent = (RectTransform)B.UI("Ranking", ranking.transform).transform;
            ranking.scrollslot = B.Prefab(RecordRow());

            ESCPopup esc = Screen<ESCPopup>("ESCPopup", canvas, true);
            esc.texts = B.Texts(Body(esc), "Text", 3);
            Buttons(Body(esc), "YesButton", "NoButton");
        }

        /// <summary>
        /// The run's own objects are made inactive and switched on at the end, once their references
        /// are in place: their Awakes read them (EndlessGameManager, EndlessRescue, EndlessPool).
        /// </summary>
        static void EndlessScene()
        {
            Transform canvas = Canvas();
            BattleParts p = BattleObjects(canvas);

            EndlessPool scores = B.Add<EndlessPool>(Hidden("EndlessPool", canvas));
            Text points = B.Text("Points", null);
            B.Set(scores, "endlessScore", B.Prefab(points.gameObject.AddComponent<EndlessScore>()));
            B.Set(points.GetComponent<EndlessScore>(), "text", points);
            B.Set(scores, "ingameUi", canvas);

            GameObject rescueObj = B.Obj("EndlessRescue");
            rescueObj.SetActive(false);
            RescuePool pool = B.Add<RescuePool>("RescuePool", rescueObj.transform);
            pool.obj_Rescue = RescueTemplate();
            pool.obj_Npc = CaptiveTemplate();
            EndlessRescue rescue = rescueObj.AddComponent<EndlessRescue>();
            rescue.characterManager = p.characters;
            B.Set(rescue, "unitManager", p.units);
            B.Set(rescue, "tierSprites", B.Sprites("rescueTier", 12));

            EndlessGamePopup result = Screen<EndlessGamePopup>("EndlessGamePopup", canvas, true);
            Transform body = Body(result);
            result.texts = new[]
            {
                B.Text("BestScore", body), B.Text("Score", body), B.Text("Distance", body), B.Text("Rank", body),
                B.Text("Text4", body), B.Text("Text5", body), B.Text("Text6", body), B.Text("Text7", body), B.Text("Title", body),
            };
            Buttons(body, "ReStartBtn", "DoneBtn");
            result.scrollcontent = (RectTransform)B.UI("Ranking", body).transform;
            result.scrollslot = B.Prefab(RecordRow());

            GameObject hud = Hidden("EndlessGameManager", canvas);
            EndlessGameManager game = hud.AddComponent<EndlessGameManager>();
            game.texts = new[]
            {
                B.Text("Text0", hud.transform), B.Text("Text1", hud.transform), B.Text("Distance", hud.transform),
                B.Text("Score", hud.transform), B.Text("BestScore", hud.transform), B.Text("Level", hud.transform),
            };
            game.images = new[] { B.Image("DistanceGauge", hud.transform) };
            GameObject best = Hidden("BestRecord", hud.transform);
            B.Image("NewRecord", best.transform);
            ObjActiveOff lvUp = Off("LvUpEffect", 1f);
            lvUp.gameObject.SetActive(false);
            B.Set(game, "endlessLvEffect", B.Prefab(lvUp.gameObject));
            B.Set(game, "endlessRescue", rescue);
            B.Set(game, "popup", result);
            B.Set(game, "createEnemy", p.createEnemy);
            B.Set(game, "fade", p.fade);
            B.Set(game, "map", p.map);
            B.Set(game, "characterManager", p.characters);
            B.Set(game, "joyStick", p.joyStick.gameObject);
            B.Set(game, "playController", p.controller);
            B.Set(game, "cameraEffect", p.cameraEffect);
            B.Set(game, "bestRecord", best);

            scores.gameObject.SetActive(true);
            rescueObj.SetActive(true);
            hud.SetActive(true);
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
