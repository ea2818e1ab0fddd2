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
            B.Basics();
            Transform canvas = B.UI("Canvas", null, typeof(Canvas)).transform;

            // The logo fades out over a second, then turns itself off.
            Image logo = B.Image("Logo", canvas);
            AutoNextFade fade = logo.gameObject.AddComponent<AutoNextFade>();
            B.Set(fade, "fadeTime", 1f);
            B.Set(fade, "fadeImages", new[] { B.Sprite("logo") });

            IntroManager intro = B.Add<IntroManager>("IntroManager");
            B.Set(intro, "fadeLogo", logo.gameObject);
            B.Set(intro, "heroAnimators", B.Animators("hero", HeroCount * 6));
            B.Set(intro, "normalAnimators", B.Animators("soldier", SoldierCount * 6));
            B.Set(intro, "recourceSprites", new[]
            {
                SpriteTable("heroIllust", UnitCount),
                SpriteTable("npcIllust", 8),
                SpriteTable("weapon", HeroCount * 6),
                SpriteTable("armor", 3 * 6),
                SpriteTable("unitIcon", UnitCount * 6),
                SpriteTable("unit", UnitCount * 6),
                SpriteTable("quest", 3),
            });

            CreateXML xml = B.Add<CreateXML>("CreateXML");
            B.Set(xml, "XMLData", (XMLDATANUMBER[])Enum.GetValues(typeof(XMLDATANUMBER)));

            SoundSystemObject();
        }

        static SpriteScriptableObject SpriteTable(string prefix, int count)
        {
            SpriteScriptableObject so = B.Asset<SpriteScriptableObject>(prefix);
            so.sprites = new List<Sprite>(B.Sprites(prefix, count));
            return so;
        }

        static void SoundSystemObject()
        {
            GameObject go = B.Obj("SoundSystem");
            foreach (string n in new[] { "BGM", "Effect", "Voice" }) B.Obj(n, go.transform, typeof(AudioSource));
            SoundPool pool = B.Add<SoundPool>("SoundPool", go.transform);
            GameObject audio = B.Obj("Audio", null, typeof(AudioSource), typeof(AudioPlay));
            pool.obj_audio = B.Prefab(audio).GetComponent<AudioPlay>();
            SoundSystem sound = go.AddComponent<SoundSystem>();
            sound.soundPool = pool;
            VoiceAssetScriptableObject voices = Voices();
            B.Set(sound, "voiceSound", voices);
            B.Set(sound, "inGamevoiceSound", voices);
        }

        /// <summary>One blank clip for every voice name the data can ask for: each hero sound name with a digit after it, and the NPC lines.</summary>
        static VoiceAssetScriptableObject Voices()
        {
            VoiceAssetScriptableObject v = B.Asset<VoiceAssetScriptableObject>("voices");
            v.voiceDic = new SoundStringDictionary();
            foreach (Dictionary<string, string> row in B.Table("PlayerSoundDB"))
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
            B.Basics();
            Transform canvas = B.UI("Canvas", null, typeof(Canvas)).transform;
            SceneChange change = B.Add<SceneChange>("SceneChange", canvas);
            change.bar = B.Image("Bar", canvas);
        }
    }
}
