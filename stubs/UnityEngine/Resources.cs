// Stand-in for Unity's Resources and TextAsset: assets registered by the host, else files of Data/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();

        public static void Register(string path, Object obj)
        {
            s_registered[path] = obj;
            if (obj is GameObject go && go.transform.parent == null) go.transform.SetParent(Host.prefabs, false);
        }

        internal static void Clear() => s_registered.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (s_registered.TryGetValue(path, out var obj) && obj && systemTypeInstance.IsInstanceOfType(obj)) return obj;
            string file = Application.dataPath + "/Resources/" + path;
            string name = Path.GetFileName(path);
            if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
                foreach (var ext in new[] { ".png", ".jpg", ".jpeg" })
                    if (File.Exists(file + ext))
                    {
                        var tex = new Texture2D(2, 2);
                        tex.LoadImage(File.ReadAllBytes(file + ext));
                        tex.name = name;
                        return tex;
                    }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                foreach (var ext in new[] { ".txt", ".csv", ".xml", ".json", ".bytes" })
                    if (File.Exists(file + ext))
                        return new TextAsset(File.ReadAllBytes(file + ext)) { name = name };
            return null;
        }

        /// <summary>
        /// Both unload calls do nothing here, and registered assets stay in place, whereas Unity
        /// frees the memory of assets it unloads.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public string text => Encoding.UTF8.GetString(m_bytes);
        public byte[] bytes => m_bytes;
        public override string ToString() => text;
    }
}
