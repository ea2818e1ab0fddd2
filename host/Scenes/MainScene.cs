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
            B.Basics();
            Transform canvas = Canvas();

            TittleManager title = Screen<TittleManager>("TittleManager", canvas);
            title.texts = B.Texts(title.transform, "Title", 3);
            title.images = B.Images(title.transform, "Logo", 2);
            title.pics = new[] { B.Sprite("title"), B.Sprite("title_jp") };
            title.btns = Buttons(title.transform, "Campaign", "Arcade", "Option", "Exit", "CreditBtn");

            TittlePopup slots = Screen<TittlePopup>("TittlePopup", canvas, true);
            Transform body = Body(slots);
            slots.texts = B.Texts(body, "Text", 12);
            Buttons(body, "SaveSlot1", "SaveSlot2", "SaveSlot3", "SaveSlot_Reset1", "SaveSlot_Reset2", "SaveSlot_Reset3", "BackTittle");
            slots.deleteSave = Hidden("DeleteSave", body);
            Buttons(slots.deleteSave.transform, "SaveDeleteYes", "SaveDeleteNo");
            GameObject difficult = Hidden("Difficult", body);
            Buttons(difficult.transform, "EasyBtn", "NormalBtn", "HardBtn", "NoBtn");
            B.Set(slots, "difficult", difficult);
            // The labels of the delete question and of the difficulty choice sit on their panels.
            for (int i = 4; i <= 10; i++) slots.texts[i].transform.SetParent((i < 6 ? slots.deleteSave : difficult).transform, false);

            OptionPopupObject(canvas, true);

            ESCPopup esc = Screen<ESCPopup>("ESCPopup", canvas, true);
            esc.texts = B.Texts(Body(esc), "Text", 3);
            Buttons(Body(esc), "YesButton", "NoButton");

            EndlessManager endless = Screen<EndlessManager>("EndlessManager", canvas);
            endless.images = new[] { B.Image("Lock", endless.transform) };
            endless.btns = Buttons(endless.transform, "EndlessTower");
            endless.btns[0].interactable = false;
        }

        /// <summary>
        /// The options popup. The full layout (title and world map) has the language, volumes,
        /// screen, controls, tips and help; the battle layout has only Resume and Retreat.
        /// </summary>
        static OptionPopup OptionPopupObject(Transform canvas, bool full)
        {
            OptionPopup o = Screen<OptionPopup>("OptionPopup", canvas, true);
            Transform body = Body(o);
            o.texts = B.Texts(body, "Text", full ? 34 : 15);
            B.Set(o, "joystick", JoyStickCursor(canvas));
            if (!full)
            {
                o.btns = Buttons(body, "Resume", "Retreat", "Done");
                return o;
            }
            o.images = new[] { B.Image("Language", body) };
            o.pics = B.Sprites("language", 5);
            o.btns = Buttons(body, "Left", "Right", "Done", "PlusBGM", "MinusBGM", "PlusSound", "MinusSound", "TipButton", "TipDone",
                "PlusVoice", "MinusVoice", "SwitchBtn", "KeyHelpBtn", "PadHelpBtn");
            ToggleGroup controls = B.AddUI<ToggleGroup>("Controls", body);
            o.toggles = new[] { B.Toggle("Keyboard", controls.transform, controls, true), B.Toggle("JoyStick", controls.transform, controls) };
            o.sliders = new[] { B.Slider("BGM", body), B.Slider("Sound", body), B.Slider("Voice", body) };
            GameObject tip = Hidden("Tip", o.transform);
            o.btns[8].transform.SetParent(tip.transform, false);
            o.scrollcontent = (RectTransform)B.UI("TipContent", tip.transform).transform;
            B.Set(o, "Tip", tip);
            o.texts[8].transform.SetParent(o.scrollcontent, false);
            GameObject controller = Hidden("ControllerPopup", o.transform);
            Buttons(controller.transform, "ControllerYes", "ControllerNo");
            B.Set(o, "controllerPopup", controller);
            GameObject keyHelp = Hidden("KeyHelp", o.transform), padHelp = Hidden("PadHelp", o.transform);
            Buttons(keyHelp.transform, "KeyHelpDone");
            Buttons(padHelp.transform, "PadHelpDone");
            B.Set(o, "inputHelpImages", new[] { keyHelp, padHelp });
            return o;
        }
    }
}
