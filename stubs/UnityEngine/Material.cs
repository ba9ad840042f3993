// Stand-in for Unity's Material: a shader with named properties (floats, colours, vectors, textures...) and keywords.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        Shader m_Shader;
        int m_RenderQueue = -1;
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Matrix4x4> m_Matrices = new Dictionary<string, Matrix4x4>();
        HashSet<string> m_Keywords = new HashSet<string>();
        internal int m_Proprietaire;

        public Material(Shader shader)
        {
            m_Shader = shader;
            // Only _Color starts set here. Unity gives every property its shader declares a
            // default value, so other reads here stay at 0, clear black, null or identity until
            // they are set.
            m_Colors["_Color"] = Color.white;
            name = "";
        }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        public int renderQueue
        {
            get { return m_RenderQueue >= 0 ? m_RenderQueue : (m_Shader != null ? m_Shader.renderQueue : 2000); }
            set { m_RenderQueue = value; }
        }

        public string[] shaderKeywords
        {
            get { return m_Keywords.ToArray(); }
            set { m_Keywords = new HashSet<string>(value ?? new string[0]); }
        }

        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) => m_Keywords.Contains(keyword);

        /// <summary>
        /// True here only for names already set, or for _Color. Unity asks the shader instead, so a
        /// declared but unset property counts there, and a set one the shader lacks does not.
        /// </summary>
        public bool HasProperty(string name) => m_Floats.ContainsKey(name) || m_Vectors.ContainsKey(name) || m_Colors.ContainsKey(name)
            || m_Textures.ContainsKey(name) || m_Matrices.ContainsKey(name);
        public bool HasProperty(int nameID) => HasProperty(Shader.IDToProperty(nameID));

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public void SetFloat(int nameID, float value) => SetFloat(Shader.IDToProperty(nameID), value);
        public float GetFloat(string name) { float f; return m_Floats.TryGetValue(name, out f) ? f : 0f; }
        public float GetFloat(int nameID) => GetFloat(Shader.IDToProperty(nameID));

        public void SetInt(string name, int value) => SetFloat(name, value);
        public void SetInt(int nameID, int value) => SetFloat(nameID, value);
        public int GetInt(string name) => (int)GetFloat(name);
        public int GetInt(int nameID) => (int)GetFloat(nameID);

        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public void SetColor(int nameID, Color value) => SetColor(Shader.IDToProperty(nameID), value);
        public Color GetColor(string name)
        {
            Color c;
            if (m_Colors.TryGetValue(name, out c)) return c;
            Vector4 v;
            return m_Vectors.TryGetValue(name, out v) ? (Color)v : new Color(0f, 0f, 0f, 0f);
        }
        public Color GetColor(int nameID) => GetColor(Shader.IDToProperty(nameID));

        public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; m_Colors.Remove(name); }
        public void SetVector(int nameID, Vector4 value) => SetVector(Shader.IDToProperty(nameID), value);
        public Vector4 GetVector(string name)
        {
            Vector4 v;
            if (m_Vectors.TryGetValue(name, out v)) return v;
            Color c;
            return m_Colors.TryGetValue(name, out c) ? (Vector4)c : Vector4.zero;
        }
        public Vector4 GetVector(int nameID) => GetVector(Shader.IDToProperty(nameID));

        public void SetMatrix(string name, Matrix4x4 value) { m_Matrices[name] = value; }
        public void SetMatrix(int nameID, Matrix4x4 value) => SetMatrix(Shader.IDToProperty(nameID), value);
        public Matrix4x4 GetMatrix(string name) { Matrix4x4 m; return m_Matrices.TryGetValue(name, out m) ? m : Matrix4x4.identity; }
        public Matrix4x4 GetMatrix(int nameID) => GetMatrix(Shader.IDToProperty(nameID));

        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
        public void SetTexture(int nameID, Texture value) => SetTexture(Shader.IDToProperty(nameID), value);
        public Texture GetTexture(string name) { Texture t; return m_Textures.TryGetValue(name, out t) ? t : null; }
        public Texture GetTexture(int nameID) => GetTexture(Shader.IDToProperty(nameID));

        public void SetTextureScale(string name, Vector2 value) { m_Scales[name] = value; }
        public Vector2 GetTextureScale(string name) { Vector2 v; return m_Scales.TryGetValue(name, out v) ? v : Vector2.one; }
        public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return m_Offsets.TryGetValue(name, out v) ? v : Vector2.zero; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_RenderQueue = mat.m_RenderQueue;
            m_Floats = new Dictionary<string, float>(mat.m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(mat.m_Vectors);
            m_Colors = new Dictionary<string, Color>(mat.m_Colors);
            m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
            m_Scales = new Dictionary<string, Vector2>(mat.m_Scales);
            m_Offsets = new Dictionary<string, Vector2>(mat.m_Offsets);
            m_Matrices = new Dictionary<string, Matrix4x4>(mat.m_Matrices);
            m_Keywords = new HashSet<string>(mat.m_Keywords);
        }
    }
}
