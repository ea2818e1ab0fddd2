// InGameScene: the shared battle field (Battle.cs) plus the campaign's own parts: the run's manager
// (MainGameManager with the win/lose picture), the HUD on "Canvas" (InGameUI: distance, gold, goal,
// level, progress and boss bars), the roster (InGameUnitPopup), the stranded soldiers and captives
// (RescueManager), the control lesson (Tutorial) and the cheat panel (SpeedMult, key C).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void RegisterBattle()
        {
            // Ties the scene name to the builder below, so asking the engine for "InGameScene"
            // runs InGameScene to lay out the battle.
            UnityEngine.Engine.RegisterScene("InGameScene", InGameScene);
        }

        static void InGameScene()
        {
            Transform canvas = Canvas();
            InGameUI ui = canvas.gameObject.AddComponent<InGameUI>();
            // BattleObjects fills the canvas with the shared field. Its parts (map, createEnemy,
            // fade, option, characters, joyStick) are handed to the manager, roster, rescue,
            // tutorial and cheat panel below, so it must run before them.
            BattleParts p = BattleObjects(canvas);

            // HUD: 0 distance, 1 gold, 3 goal (in the quest panel), 4 level, 5 the goal again (pause menu).
            GameObject achievement = Hidden("InGameAchievement", canvas);
            ui.InGameAchievement = achievement;
            // Six texts are made on the canvas, then texts[3] moves into the quest panel and
            // texts[5] into the option popup's body. SetParent with false keeps their local
            // layout, and each index stays the one the HUD reads.
            Text[] texts = Build.Texts(canvas, "HudText", 6);
            texts[3].transform.SetParent(achievement.transform, false);
            texts[5].transform.SetParent(Body(p.option), false);
            ui.texts = texts;
            ui.images = Build.Images(canvas, "HudImage", 4);
            ui.images[2].transform.SetParent(achievement.transform, false);
            ui.bossShow = Hidden("BossShow", achievement.transform);
            // Image 1 goes inside BossShow, which itself sits inside the quest panel, so the boss
            // bar is visible only while both of them are active.
            ui.images[1].transform.SetParent(ui.bossShow.transform, false);
            ui.pics = Build.Sprites("boss", 28);

            MainGameManager game = Build.Add<MainGameManager>("MainGameManager");
            game.inGameUI = ui;
            game.map = p.map;
            game.createEnemy = p.createEnemy;
            game.fade = p.fade;
            game.resultImage = Build.Image("Result", canvas);
            game.resultImage.gameObject.SetActive(false);
            // In gameResultSprite, index 0 is the win picture and index 1 the lose picture.
            game.gameResultSprite = new[] { Build.Sprite("win"), Build.Sprite("lose") };

            InGameUnitPopup roster = Screen<InGameUnitPopup>("InGameUnitPopup", canvas);
            // There are ten roster slots. Each gets three images (the third starts off), one Skill
            // text and a grey filter kept in its _grayScale field, and every slot starts inactive.
            InGameUnitInfoSlot[] slots = new InGameUnitInfoSlot[10];
            for (int i = 0; i < 10; i++)
            {
                slots[i] = Screen<InGameUnitInfoSlot>("Slot" + i, roster.transform);
                slots[i].images = Build.Images(slots[i].transform, "Image", 3);
                slots[i].images[2].gameObject.SetActive(false);
                slots[i].texts = new[] { Build.Text("Skill", slots[i].transform) };
                Build.Set(slots[i], "_grayScale", slots[i].gameObject.AddComponent<_2dxFX_GrayScale>());
                slots[i].gameObject.SetActive(false);
            }
            Build.Set(roster, "slots", slots);
            Build.Set(roster, "bgImages", Build.Sprites("tierFrame", 6));
            // There is one picture per unit: UnitCount is 22 heroes plus 15 soldiers, 37 in all.
            roster.pics = Build.Sprites("unitPicture", UnitCount);
            Build.Set(p.characters, "unitPopup", roster);

            // Built after the roster so it can share p.characters. The tutorial below stores the
            // returned manager, so this call must come before it.
            RescueManager rescue = RescueObject(p);

            Tutorial lesson = Screen<Tutorial>("Tutorial", canvas);
            lesson.texts = new[] { Build.Text("Prompt", lesson.transform) };
            lesson.images = new[] { Build.Image("RescueMark", lesson.transform) };
            lesson.images[0].gameObject.SetActive(false);
            lesson.tutorialBg = Build.UI("TutorialBg", lesson.transform, typeof(Image));
            lesson.tutorialKeyImage = Build.UI("TutorialKey", lesson.transform, typeof(Image), typeof(Animator));
            lesson.rescueManager = rescue;
            lesson.gameUI = ui;
            lesson.joyStick = p.joyStick;
            lesson.createEnemy = p.createEnemy;

            SpeedMult cheats = Screen<SpeedMult>("SpeedMult", canvas);
            cheats.cheat = Hidden("Cheat", cheats.transform);
            cheats.texts = new[] { Build.Text("Ratio", cheats.cheat.transform) };
            // The three inputs are, in order, enemy code, unit code and unit tier. The speed
            // toggle and the three buttons are not kept in fields.
            cheats.inputs = new[] { Build.Input("EnemyCode", cheats.cheat.transform), Build.Input("UnitCode", cheats.cheat.transform), Build.Input("UnitTier", cheats.cheat.transform) };
            Build.Toggle("2xSpeedMode", cheats.cheat.transform);
            Buttons(cheats.cheat.transform, "SetEnemyUnit", "SetUnitCol", "Exe");
            cheats.createEnemy = p.createEnemy;
            cheats.characterManager = p.characters;
        }

        /// <summary>Stranded soldiers and mission captives: RescueManager with its RescuePool as child 0.</summary>
        static RescueManager RescueObject(BattleParts p)
        {
            // The manager sits at the scene root with 8 captive animator overrides and 6 tier
            // sprites. Its pool is created under it and given one template for stranded soldiers
            // (obj_Rescue) and one for captives (obj_Npc).
            RescueManager rescue = Build.Add<RescueManager>("RescueManager");
            rescue.characterManager = p.characters;
            rescue.animatorOverrideControllers = Build.Animators("captive", 8);
            Build.Set(rescue, "tierSprites", Build.Sprites("rescueTier", 6));
            RescuePool pool = Build.Add<RescuePool>("RescuePool", rescue.transform);

            pool.obj_Rescue = RescueTemplate();
            pool.obj_Npc = CaptiveTemplate();
            return rescue;
        }
    }
}
