// Stand-in for Unity's Shader: a named shader (any name is found) and property ids.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly List<string> s_Noms = new List<string>();

        Shader(string name) { this.name = name; }

        public int renderQueue { get; set; } = 2000;
        public bool isSupported => true;

        /// <summary>
        /// Any name gives a shader here, with queue 3000 if the name contains Transparent; Unity
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s) || s == null)
            {
                s = new Shader(name);
                if (name.Contains("Transparent")) s.renderQueue = 3000;
                s_Shaders[name] = s;
            }
            return s;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!s_Ids.TryGetValue(name, out id))
            {
                id = s_Noms.Count;
                s_Noms.Add(name);
                s_Ids[name] = id;
            }
            return id;
        }

        internal static string IDToProperty(int id) => id >= 0 && id < s_Noms.Count ? s_Noms[id] : "#" + id;
    }
}
