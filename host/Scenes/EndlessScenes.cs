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
            Build.Basics();
            Transform canvas = Canvas();

            EndlessTowerPopup tower = Screen<EndlessTowerPopup>("EndlessTowerPopup", canvas);
            Transform t = tower.transform;
            Button[] buttons = Buttons(t, "OKBtn", "CancelBtn", "EndlessTipBtn", "Exit");
            GameObject tip = Hidden("EndlessTip", t);
            Button close = Build.Button("EndlessTipCloseBtn", tip.transform);
            tower.texts = new[]
            {
                Build.Text("Title", t), Build.Text("Label", buttons[1].transform), Build.Text("Label", buttons[0].transform), Build.Text("Text3", t),
                Build.Text("Text4", t), Build.Text("Label", buttons[2].transform), Build.Text("Title", tip.transform), Build.Text("Label", close.transform),
            };
            tower.images = new[] { Build.Image("Select", t) };
            tower.images[0].gameObject.SetActive(false);
            tower.pics = Build.Sprites("heroIcon", HeroCount);
            tower.scrollcontent = (RectTransform)Build.UI("Heroes", t).transform;
            tower.scrollslot = Build.Prefab(HeroRow());
            Build.Set(tower, "endlessTip", tip);

            EndlessHeroInfo info = Screen<EndlessHeroInfo>("EndlessHeroInfo", t, true);
            Transform body = Body(info);
            info.images = new[] { Build.Image("Portrait", body) };
            info.texts = new[] { Build.Text("Name", body), Build.Text("Weapon", body), Build.Text("Armor", body), Build.Text("Attack", body), Build.Text("Skill", body) };
            info.pics = Build.Sprites("heroIcon", HeroCount).Concat(Build.Sprites("heroIllust", HeroCount)).ToArray();
            Build.Set(tower, "endlessHeroInfo", info);

            EndlessScorePopup ranking = Screen<EndlessScorePopup>("EndlessScorePopup", canvas);
            ranking.scrollcontent = (RectTransform)Build.UI("Ranking", ranking.transform).transform;
            ranking.scrollslot = Build.Prefab(RecordRow());

            ESCPopup esc = Screen<ESCPopup>("ESCPopup", canvas, true);
            esc.texts = Build.Texts(Body(esc), "Text", 3);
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

            EndlessPool scores = Build.Add<EndlessPool>(Hidden("EndlessPool", canvas));
            Text points = Build.Text("Points", null);
            Build.Set(scores, "endlessScore", Build.Prefab(points.gameObject.AddComponent<EndlessScore>()));
            Build.Set(points.GetComponent<EndlessScore>(), "text", points);
            Build.Set(scores, "ingameUi", canvas);

            GameObject rescueObj = Build.Obj("EndlessRescue");
            rescueObj.SetActive(false);
            RescuePool pool = Build.Add<RescuePool>("RescuePool", rescueObj.transform);
            pool.obj_Rescue = RescueTemplate();
            pool.obj_Npc = CaptiveTemplate();
            EndlessRescue rescue = rescueObj.AddComponent<EndlessRescue>();
            rescue.characterManager = p.characters;
            Build.Set(rescue, "unitManager", p.units);
            Build.Set(rescue, "tierSprites", Build.Sprites("rescueTier", 12));

            EndlessGamePopup result = Screen<EndlessGamePopup>("EndlessGamePopup", canvas, true);
            Transform body = Body(result);
            result.texts = new[]
            {
                Build.Text("BestScore", body), Build.Text("Score", body), Build.Text("Distance", body), Build.Text("Rank", body),
                Build.Text("Text4", body), Build.Text("Text5", body), Build.Text("Text6", body), Build.Text("Text7", body), Build.Text("Title", body),
            };
            Buttons(body, "ReStartBtn", "DoneBtn");
            result.scrollcontent = (RectTransform)Build.UI("Ranking", body).transform;
            result.scrollslot = Build.Prefab(RecordRow());

            GameObject hud = Hidden("EndlessGameManager", canvas);
            EndlessGameManager game = hud.AddComponent<EndlessGameManager>();
            game.texts = new[]
            {
                Build.Text("Text0", hud.transform), Build.Text("Text1", hud.transform), Build.Text("Distance", hud.transform),
                Build.Text("Score", hud.transform), Build.Text("BestScore", hud.transform), Build.Text("Level", hud.transform),
            };
            game.images = new[] { Build.Image("DistanceGauge", hud.transform) };
            GameObject best = Hidden("BestRecord", hud.transform);
            Build.Image("NewRecord", best.transform);
            ObjActiveOff lvUp = Off("LvUpEffect", 1f);
            lvUp.gameObject.SetActive(false);
            Build.Set(game, "endlessLvEffect", Build.Prefab(lvUp.gameObject));
            Build.Set(game, "endlessRescue", rescue);
            Build.Set(game, "popup", result);
            Build.Set(game, "createEnemy", p.createEnemy);
            Build.Set(game, "fade", p.fade);
            Build.Set(game, "map", p.map);
            Build.Set(game, "characterManager", p.characters);
            Build.Set(game, "joyStick", p.joyStick.gameObject);
            Build.Set(game, "playController", p.controller);
            Build.Set(game, "cameraEffect", p.cameraEffect);
            Build.Set(game, "bestRecord", best);

            scores.gameObject.SetActive(true);
            rescueObj.SetActive(true);
            hud.SetActive(true);
        }

        /// <summary>A hero of the choice list: the icon on the row's button, the lock on top (hidden).</summary>
        static GameObject HeroRow()
        {
            EndlessTowerList row = Build.AddUI<EndlessTowerList>("Hero");
            Image icon = row.gameObject.AddComponent<Image>();
            Button b = row.gameObject.AddComponent<Button>();
            b.targetGraphic = icon;
            Image lockImage = Build.Image("Lock", row.transform);
            lockImage.gameObject.SetActive(false);
            row.images = new[] { icon, lockImage };
            row.btns = new[] { b };
            return row.gameObject;
        }

        /// <summary>A ranking row: avatar, name, score and rank.</summary>
        static GameObject RecordRow()
        {
            SteamRecord row = Build.AddUI<SteamRecord>("Record");
            row.images = new[] { Build.Image("Avatar", row.transform) };
            row.texts = new[] { Build.Text("Name", row.transform), Build.Text("Score", row.transform), Build.Text("Rank", row.transform) };
            return row.gameObject;
        }
    }
}
