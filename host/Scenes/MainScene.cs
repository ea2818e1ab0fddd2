// MainScene: the title menu (TittleManager), the save slots (TittlePopup), the options
// (OptionPopup), the exit question (ESCPopup) and the endless-mode button (EndlessManager).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void MainScene()
        {
            Build.Basics();
            Transform canvas = Canvas();

            TittleManager title = Screen<TittleManager>("TittleManager", canvas);
            title.texts = Build.Texts(title.transform, "Title", 3);
            title.images = Build.Images(title.transform, "Logo", 2);
            title.pics = new[] { Build.Sprite("title"), Build.Sprite("title_jp") };
            // The button order Campaign, Arcade, Option, Exit, CreditBtn is the btns index order.
            // The two pics are the title and title_jp sprites.
            title.btns = Buttons(title.transform, "Campaign", "Arcade", "Option", "Exit", "CreditBtn");

            TittlePopup slots = Screen<TittlePopup>("TittlePopup", canvas, true);
            Transform body = Body(slots);
            slots.texts = Build.Texts(body, "Text", 12);
            // The slot, reset and back buttons are not kept in any field.
            Buttons(body, "SaveSlot1", "SaveSlot2", "SaveSlot3", "SaveSlot_Reset1", "SaveSlot_Reset2", "SaveSlot_Reset3", "BackTittle");
            slots.deleteSave = Hidden("DeleteSave", body);
            Buttons(slots.deleteSave.transform, "SaveDeleteYes", "SaveDeleteNo");
            GameObject difficult = Hidden("Difficult", body);
            Buttons(difficult.transform, "EasyBtn", "NormalBtn", "HardBtn", "NoBtn");
            // After this, the loop below moves texts 4 and 5 onto DeleteSave (i < 6) and texts 6
            // to 10 onto Difficult. For example, i = 5 goes to DeleteSave and i = 6 to Difficult,
            // while texts 0-3 and 11 stay in the body.
            Build.Set(slots, "difficult", difficult);
            // The labels of the delete question and of the difficulty choice sit on their panels.
            for (int i = 4; i <= 10; i++) slots.texts[i].transform.SetParent((i < 6 ? slots.deleteSave : difficult).transform, false);

            // The title screen uses the full option layout, and the returned popup is not kept.
            OptionPopupObject(canvas, true);

            ESCPopup esc = Screen<ESCPopup>("ESCPopup", canvas, true);
            esc.texts = Build.Texts(Body(esc), "Text", 3);
            Buttons(Body(esc), "YesButton", "NoButton");

            EndlessManager endless = Screen<EndlessManager>("EndlessManager", canvas);
            endless.images = new[] { Build.Image("Lock", endless.transform) };
            endless.btns = Buttons(endless.transform, "EndlessTower");
            // The endless tower button starts not interactable, next to its Lock image.
            endless.btns[0].interactable = false;
        }

        /// <summary>
        /// The options popup. The full layout (title and world map) has the language, volumes,
        /// screen, controls, tips and help; the battle layout has only Resume and Retreat.
        /// </summary>
        static OptionPopup OptionPopupObject(Transform canvas, bool full)
        {
            // Both layouts share the popup, the body text count (34 full, 15 battle) and the
            // joystick cursor. The battle layout returns early with only three buttons, leaving
            // images, pics, toggles and sliders unset.
            OptionPopup o = Screen<OptionPopup>("OptionPopup", canvas, true);
            Transform body = Body(o);
            o.texts = Build.Texts(body, "Text", full ? 34 : 15);
            Build.Set(o, "joystick", JoyStickCursor(canvas));
            if (!full)
            {
                o.btns = Buttons(body, "Resume", "Retreat", "Done");
                return o;
            }
            o.images = new[] { Build.Image("Language", body) };
            o.pics = Build.Sprites("language", 5);
            // Indices matter here: btns[8] is TipDone, which is moved into the Tip panel below so
            // it appears only with that panel.
            o.btns = Buttons(body, "Left", "Right", "Done", "PlusBGM", "MinusBGM", "PlusSound", "MinusSound", "TipButton", "TipDone",
                "PlusVoice", "MinusVoice", "SwitchBtn", "KeyHelpBtn", "PadHelpBtn");
            ToggleGroup controls = Build.AddUI<ToggleGroup>("Controls", body);
            // Keyboard and JoyStick share one ToggleGroup, and only Keyboard is given the true
            // argument.
            o.toggles = new[] { Build.Toggle("Keyboard", controls.transform, controls, true), Build.Toggle("JoyStick", controls.transform, controls) };
            // The slider order BGM, Sound, Voice follows the order of the plus/minus button pairs.
            o.sliders = new[] { Build.Slider("BGM", body), Build.Slider("Sound", body), Build.Slider("Voice", body) };
            GameObject tip = Hidden("Tip", o.transform);
            o.btns[8].transform.SetParent(tip.transform, false);
            o.scrollcontent = (RectTransform)Build.UI("TipContent", tip.transform).transform;
            Build.Set(o, "Tip", tip);
            // texts[8] goes into the scroll content, so the tip text scrolls inside the Tip panel.
            o.texts[8].transform.SetParent(o.scrollcontent, false);
            GameObject controller = Hidden("ControllerPopup", o.transform);
            Buttons(controller.transform, "ControllerYes", "ControllerNo");
            Build.Set(o, "controllerPopup", controller);
            GameObject keyHelp = Hidden("KeyHelp", o.transform), padHelp = Hidden("PadHelp", o.transform);
            Buttons(keyHelp.transform, "KeyHelpDone");
            Buttons(padHelp.transform, "PadHelpDone");
            // inputHelpImages holds the keyboard help first and the pad help second, each with its
            // own Done button.
            Build.Set(o, "inputHelpImages", new[] { keyHelp, padHelp });
            return o;
        }
    }
}
