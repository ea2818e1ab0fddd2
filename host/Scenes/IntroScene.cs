// IntroScene: "IntroManager" (the fading logo, the animator groups and the 7 sprite tables it
// copies), CreateXML with every table in XMLDATANUMBER order, and SoundSystem with its three
// AudioSource children, its SoundPool and the voice dictionaries for every voice name the data uses.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        const int HeroCount = 22, SoldierCount = 15, UnitCount = HeroCount + SoldierCount;

        static void IntroScene()
        {
            Build.Basics();
            Transform canvas = Build.UI("Canvas", null, typeof(Canvas)).transform;

            // The logo fades out over a second, then turns itself off.
            Image logo = Build.Image("Logo", canvas);
            AutoNextFade fade = logo.gameObject.AddComponent<AutoNextFade>();
            Build.Set(fade, "fadeTime", 1f);
            Build.Set(fade, "fadeImages", new[] { Build.Sprite("logo") });

            IntroManager intro = Build.Add<IntroManager>("IntroManager");
            Build.Set(intro, "fadeLogo", logo.gameObject);
            Build.Set(intro, "heroAnimators", Build.Animators("hero", HeroCount * 6));
            Build.Set(intro, "normalAnimators", Build.Animators("soldier", SoldierCount * 6));
            Build.Set(intro, "recourceSprites", new[]
            {
                SpriteTable("heroIllust", UnitCount),
                SpriteTable("npcIllust", 8),
                SpriteTable("weapon", HeroCount * 6),
                SpriteTable("armor", 3 * 6),
                SpriteTable("unitIcon", UnitCount * 6),
                SpriteTable("unit", UnitCount * 6),
                SpriteTable("quest", 3),
            });

            CreateXML xml = Build.Add<CreateXML>("CreateXML");
            Build.Set(xml, "XMLData", (XMLDATANUMBER[])Enum.GetValues(typeof(XMLDATANUMBER)));

            SoundSystemObject();
        }

        static SpriteScriptableObject SpriteTable(string prefix, int count)
        {
            SpriteScriptableObject so = Build.Asset<SpriteScriptableObject>(prefix);
            so.sprites = new List<Sprite>(Build.Sprites(prefix, count));
            return so;
        }

        static void SoundSystemObject()
        {
            GameObject go = Build.Obj("SoundSystem");
            foreach (string n in new[] { "BGM", "Effect", "Voice" }) Build.Obj(n, go.transform, typeof(AudioSource));
            SoundPool pool = Build.Add<SoundPool>("SoundPool", go.transform);
            GameObject audio = Build.Obj("Audio", null, typeof(AudioSource), typeof(AudioPlay));
            pool.obj_audio = Build.Prefab(audio).GetComponent<AudioPlay>();
            SoundSystem sound = go.AddComponent<SoundSystem>();
            sound.soundPool = pool;
            VoiceAssetScriptableObject voices = Voices();
            Build.Set(sound, "voiceSound", voices);
            Build.Set(sound, "inGamevoiceSound", voices);
        }

        /// <summary>One blank clip for every voice name the data can ask for: each hero sound name with a digit after it, and the NPC lines.</summary>
        static VoiceAssetScriptableObject Voices()
        {
            VoiceAssetScriptableObject v = Build.Asset<VoiceAssetScriptableObject>("voices");
            v.voiceDic = new SoundStringDictionary();
            foreach (Dictionary<string, string> row in Build.Table("PlayerSoundDB"))
                foreach (KeyValuePair<string, string> kv in row)
                {
                    if (!kv.Key.StartsWith("SoundName_") || kv.Value == "x") continue;
                    for (int d = 0; d <= 9; d++) v.voiceDic[kv.Value + d] = AudioClip.Blank(kv.Value + d);
                }
            foreach (string n in new[] { "npc021", "npc022" }) v.voiceDic[n] = AudioClip.Blank(n);
            return v;
        }

        static void LoadingScene()
        {
            Build.Basics();
            Transform canvas = Build.UI("Canvas", null, typeof(Canvas)).transform;
            SceneChange change = Build.Add<SceneChange>("SceneChange", canvas);
            change.bar = Build.Image("Bar", canvas);
        }
    }
}
