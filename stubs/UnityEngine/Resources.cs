// Stand-in for the Unity engine: Resources and assets (text from the Resources folder, blank sprites and clips).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset(string text)
        {
            m_Text = text;
        }

        public string text { get { return m_Text; } }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get { return new Rect(100f, 100f); } }
    }

    public sealed class AudioClip : Object
    {
    }

    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

        // Without a type: a text file if there is one, a clip under Sound/, else nothing (prefabs are not here).
        public static Object Load(string path)
        {
            return LoadText(path) ?? (path.StartsWith("Sound/") ? Load(path, typeof(AudioClip)) : null);
        }

        // The callers ask only for sprites and clips: a blank one, named after its path.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!s_Loaded.TryGetValue((path, systemTypeInstance), out Object placeholder))
            {
                placeholder = (Object)Activator.CreateInstance(systemTypeInstance);
                placeholder.name = path;
                s_Loaded[(path, systemTypeInstance)] = placeholder;
            }
            return placeholder;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return new T[0];
        }

        private static TextAsset LoadText(string path)
        {
            if (s_Loaded.TryGetValue((path, typeof(TextAsset)), out Object cached))
            {
                return (TextAsset)cached;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            TextAsset asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            s_Loaded[(path, typeof(TextAsset))] = asset;
            return asset;
        }

        internal static void Reset()
        {
            s_Loaded.Clear();
        }
    }
}
