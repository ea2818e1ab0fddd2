// Stand-ins for Unity's asset and rendering types as plain state holders (nothing is drawn or
// played): Sprite, Texture2D, Font, AudioClip, TextAsset, renderers, Camera, Light,
// Canvas, ParticleSystem, AudioSource; Resources (text files from the build output's Resources
// folder; art and audio as blank placeholders named after the path) and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text; }
        public string text => m_Text;
        public override string ToString() => m_Text;
    }

    public enum TextureFormat { RGBA32 = 4 }
    public enum FilterMode { Point }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; format = textureFormat; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain) { }
        /// <summary>
        /// Empty: the bytes are neither kept nor checked, unlike Unity, which loads them into the
        /// texture.
        /// </summary>
        public void LoadRawTextureData(byte[] data) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        /// <summary>A blank placeholder sprite (the art is not part of this project).</summary>
        public static Sprite Blank(string name) => new Sprite { name = name, rect = new Rect(0, 0, 100, 100), pivot = new Vector2(0.5f, 0.5f) };
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        /// <summary>A blank placeholder clip of the given length (the audio is not part of this project).</summary>
        public static AudioClip Blank(string name, float length = 1f) => new AudioClip { name = name, length = length };
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public bool flipX { get; set; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindAll(typeof(Camera))) if (((Camera)o).enabled && ((Camera)o).CompareTag("MainCamera")) return (Camera)o;
                return null;
            }
        }
        public float orthographicSize { get; set; } = 5f;
        float UnitsPerPixel => orthographicSize * 2f / Screen.height;
        /// <summary>
        /// Only the camera's position and orthographicSize count, not rotation or perspective as in
        /// Unity. At size 5 on a 1080-pixel-high screen, one pixel is 10/1080 units, so a point 1
        /// unit right of the camera lands 108 pixels right of centre.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public enum AudioRolloffMode { }

    public class AudioSource : Behaviour
    {
        float m_Started = -1;
        bool m_Paused;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float spread { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        /// <summary>The last clip started with PlayOneShot, for tests and the host.</summary>
        public AudioClip lastOneShot { get; private set; }
        /// <summary>
        /// Time spent paused still counts toward the clip's length, unlike Unity, which resumes the
        /// clip where it paused.
        /// </summary>
        public bool isPlaying => m_Started >= 0 && !m_Paused && clip != null && (loop || Time.unscaledTime - m_Started < clip.length);
        public void Play() { m_Started = Time.unscaledTime; m_Paused = false; }
        public void Stop() { m_Started = -1; m_Paused = false; }
        public void Pause() { m_Paused = true; }
        public void UnPause() { m_Paused = false; }
        public void PlayOneShot(AudioClip c) { lastOneShot = c; }
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }
    }

    public static class Resources
    {
        static readonly string[] s_TextExt = { ".xml", ".txt", ".json", ".bytes", ".csv" };
        static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

        /// <summary>Text files from the Resources folder beside the program; art and audio as blank placeholders.</summary>
        public static Object Load(string path, Type type)
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string ext in s_TextExt)
                {
                    string f = Path.Combine(root, path + ext);
                    if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
                }
                return null;
            }
            // Sprites, clips, fonts and textures get a blank placeholder, cached per type and
            // path, even for a path with no asset behind it, unlike Unity, which returns null for
            // a missing asset.
            string key = type.Name + ":" + path;
            Object o;
            if (s_Placeholders.TryGetValue(key, out o)) return o;
            string n = Path.GetFileName(path);
            if (type == typeof(Sprite)) o = Sprite.Blank(n);
            else if (type == typeof(AudioClip)) o = AudioClip.Blank(n);
            else if (type == typeof(Font)) o = new Font(n);
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(1, 1) { name = n };
            else return null;
            return s_Placeholders[key] = o;
        }
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    }
}

namespace UnityEngine
{
    public enum TextAnchor { MiddleCenter }

    public static class RectTransformUtility
    {
        /// <summary>Screen pixel to the rect's local point (the rect centred on the screen, one unit a pixel).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera is ignored and the result is always true, unlike Unity, which returns
            // false when the point misses the rect's plane.
            Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, 0));
            localPoint = new Vector2(p.x, p.y);
            return true;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) => Json.Read(json, type);
        public static string ToJson(object obj) => Json.Write(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => Json.Write(obj, prettyPrint);
    }
}
