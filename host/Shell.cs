// The host's command shell: boots the player and runs the typed commands
//   click NAME | toggle NAME [on|off] | type NAME TEXT | key KEY [SECONDS] | drag DX DY [SECONDS]
//   | wait SECONDS | show | quit
// After each command it runs the frames the command takes and, while the game is between scenes
// (IntroScene, LoadingScene), the frames until it arrives; scene changes are printed. Debug.Log
// goes to standard error as the game writes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Shell
    {
        static TextWriter s_Out = Console.Out;
        static readonly string[] s_Transit = { "IntroScene", "LoadingScene" };
        const float MaxSettleSeconds = 120f;

        public static bool Quit => UnityEngine.Engine.quitRequested;

        /// <summary>A fresh start of the player: engine, Steam stand-in and the game's static state, then IntroScene.</summary>
        public static void Boot(TextWriter output)
        {
            s_Out = output;
            UnityEngine.Engine.Reset();
            ResetGameStatics();
            Steamworks.SteamAPI.Init();
            Scenes.RegisterAll();
            UnityEngine.Engine.sceneChanged -= OnScene;
            UnityEngine.Engine.sceneChanged += OnScene;
            UnityEngine.Engine.Boot("IntroScene");
            Settle();
        }

        static int s_Loads, s_Settled;

        static void OnScene(string name)
        {
            s_Loads++;
            s_Out.WriteLine("scene: " + name);
        }

        /// <summary>Every Singleton&lt;T&gt; of the game gets a new instance, as at a start of the program.</summary>
        static void ResetGameStatics()
        {
            foreach (Type t in typeof(GameData).Assembly.GetTypes())
            {
                if (t.IsAbstract || t.IsGenericTypeDefinition) continue;
                for (Type b = t.BaseType; b != null; b = b.BaseType)
                {
                    if (!b.IsGenericType || b.GetGenericTypeDefinition() != typeof(Singleton<>) || b.GetGenericArguments()[0] != t) continue;
                    b.GetProperty("instence", BindingFlags.Public | BindingFlags.Static).SetValue(null, Activator.CreateInstance(t, true));
                    break;
                }
            }
        }

        /// <summary>Runs frames while the game is between scenes, then the first frame of the scene it arrived in.</summary>
        public static void Settle()
        {
            float waited = 0;
            while (!Quit && Array.IndexOf(s_Transit, UnityEngine.Engine.SceneName) >= 0 && waited < MaxSettleSeconds)
            {
                UnityEngine.Engine.Step();
                waited += UnityEngine.Engine.FrameTime;
            }
            if (s_Settled != s_Loads && !Quit) UnityEngine.Engine.Step();
            s_Settled = s_Loads;
        }

        public static void Execute(string line)
        {
            string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return;
            string arg = w.Length > 1 ? line.Trim().Substring(w[0].Length).Trim() : null;
            switch (w[0].ToLowerInvariant())
            {
                case "click": Click(arg); break;
                case "toggle": ToggleCmd(w); break;
                case "type": TypeCmd(w, line); break;
                case "key": KeyCmd(w); break;
                case "drag": DragCmd(w); break;
                case "wait": Run(w.Length > 1 ? Num(w[1]) : 1f); break;
                case "show": Show(); break;
                case "quit": Application.Quit(); break;
                default: s_Out.WriteLine("unknown command: " + w[0] + " (click, toggle, type, key, wait, show, quit)"); break;
            }
        }

        static float Num(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

        static void Run(float seconds)
        {
            UnityEngine.Engine.RunSeconds(seconds);
            Settle();
        }

        static void Frame()
        {
            UnityEngine.Engine.Step();
            Settle();
        }

        /// <summary>Active components T on objects whose name (or path ending) is NAME.</summary>
        public static List<T> FindActive<T>(string name) where T : Behaviour
        {
            List<T> r = new List<T>();
            if (string.IsNullOrEmpty(name)) return r;
            foreach (GameObject g in UnityEngine.Engine.LiveObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (name.Contains("/") ? !("/" + PathOf(g.transform)).EndsWith("/" + name.TrimStart('/')) : g.name != name) continue;
                T c = g.GetComponent<T>();
                if (c != null && c.isActiveAndEnabled) r.Add(c);
            }
            return r;
        }

        static T Pick<T>(List<T> found) where T : Selectable => found.FirstOrDefault(s => s.interactable) ?? found.FirstOrDefault();

        static void Click(string name)
        {
            Button b = Pick(FindActive<Button>(name));
            if (b == null) { s_Out.WriteLine("no active button " + name); return; }
            if (!b.interactable) { s_Out.WriteLine("button " + name + " is not interactable"); return; }
            b.OnPointerClick(new PointerEventData(EventSystem.current));
            Frame();
        }

        static void ToggleCmd(string[] w)
        {
            string name = w.Length > 1 ? w[1] : null;
            Toggle t = Pick(FindActive<Toggle>(name));
            if (t == null) { s_Out.WriteLine("no active toggle " + name); return; }
            if (!t.interactable) { s_Out.WriteLine("toggle " + name + " is not interactable"); return; }
            if (w.Length > 2) t.isOn = w[2].ToLowerInvariant() == "on";
            else t.OnPointerClick(new PointerEventData(EventSystem.current));
            Frame();
        }

        static void TypeCmd(string[] w, string line)
        {
            string name = w.Length > 1 ? w[1] : null;
            InputField f = Pick(FindActive<InputField>(name));
            if (f == null) { s_Out.WriteLine("no active input field " + name); return; }
            string rest = line.Trim().Substring(w[0].Length).Trim();
            f.text = rest.Length > name.Length ? rest.Substring(name.Length).Trim() : "";
            Frame();
        }

        static void KeyCmd(string[] w)
        {
            KeyCode k;
            if (w.Length < 2 || !Enum.TryParse(w[1], true, out k)) { s_Out.WriteLine("unknown key " + (w.Length > 1 ? w[1] : "")); return; }
            int frames = w.Length > 2 ? Math.Max(1, (int)Math.Round(Num(w[2]) / UnityEngine.Engine.FrameTime)) : 1;
            Input.HoldKey(k, frames);
            UnityEngine.Engine.RunFrames(frames);
            Frame();
        }

        /// <summary>Presses the left mouse button at the screen's centre and holds it moved by (DX, DY) pixels.</summary>
        static void DragCmd(string[] w)
        {
            if (w.Length < 3) { s_Out.WriteLine("drag DX DY [SECONDS]"); return; }
            int frames = w.Length > 3 ? Math.Max(2, (int)Math.Round(Num(w[3]) / UnityEngine.Engine.FrameTime)) : 30;
            Vector3 start = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
            Input.mousePosition = start;
            Input.HoldKey(KeyCode.Mouse0, frames);
            UnityEngine.Engine.Step();
            Input.mousePosition = start + new Vector3(Num(w[1]), Num(w[2]), 0);
            UnityEngine.Engine.RunFrames(frames - 1);
            Frame();
        }

        public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        /// <summary>The scene's name and "path: text" for every active, non-empty Text.</summary>
        public static void Show()
        {
            s_Out.WriteLine("scene: " + UnityEngine.Engine.SceneName);
            foreach (string l in Texts()) s_Out.WriteLine(l);
        }

        public static IEnumerable<string> Texts()
        {
            foreach (GameObject g in UnityEngine.Engine.LiveObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Text t in g.GetComponents<Text>())
                    if (t.isActiveAndEnabled && !string.IsNullOrEmpty(t.text))
                        yield return PathOf(g.transform) + ": " + t.text.Replace("\n", "\\n");
            }
        }
    }
}
