// Stand-in for Unity's Mesh: vertex arrays, sub-meshes, bounds, normals, combining, and the built-in primitives.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public enum IndexFormat { UInt16 = 0, UInt32 = 1 }
}

namespace UnityEngine
{
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

    [Serializable]
    public struct BoneWeight
    {
        public float weight0, weight1, weight2, weight3;
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector4[] m_Tangents = new Vector4[0];
        Vector2[] m_Uv = new Vector2[0];
        Vector2[] m_Uv2 = new Vector2[0];
        Color[] m_Colors = new Color[0];
        BoneWeight[] m_BoneWeights = new BoneWeight[0];
        Matrix4x4[] m_Bindposes = new Matrix4x4[0];
        List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
        MeshTopology[] m_Topologies = { MeshTopology.Triangles };
        internal int m_Proprietaire;

        public Mesh() { name = ""; }

        public Bounds bounds { get; set; }
        /// <summary>
        /// No vertex limit is kept for UInt16 here, whereas Unity refuses more than 65535 vertices
        /// in that format.
        /// </summary>
        public Rendering.IndexFormat indexFormat { get; set; }
        public int vertexCount => m_Vertices.Length;

        static T[] Copie<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();

        public Vector3[] vertices { get { return Copie(m_Vertices); } set { m_Vertices = Copie(value); RecalculateBounds(); } }
        public Vector3[] normals { get { return Copie(m_Normals); } set { m_Normals = Copie(value); } }
        public Vector4[] tangents { get { return Copie(m_Tangents); } set { m_Tangents = Copie(value); } }
        public Vector2[] uv { get { return Copie(m_Uv); } set { m_Uv = Copie(value); } }
        public Vector2[] uv2 { get { return Copie(m_Uv2); } set { m_Uv2 = Copie(value); } }
        public Color[] colors { get { return Copie(m_Colors); } set { m_Colors = Copie(value); } }
        public Color32[] colors32
        {
            get { return m_Colors.Select(c => (Color32)c).ToArray(); }
            set { m_Colors = value == null ? new Color[0] : value.Select(c => (Color)c).ToArray(); }
        }
        public BoneWeight[] boneWeights { get { return Copie(m_BoneWeights); } set { m_BoneWeights = Copie(value); } }
        public Matrix4x4[] bindposes { get { return Copie(m_Bindposes); } set { m_Bindposes = Copie(value); } }

        public int[] triangles
        {
            get { return m_SubMeshes.Where((s, i) => m_Topologies[i] == MeshTopology.Triangles).SelectMany(s => s).ToArray(); }
            set
            {
                int[] t;
                if (!Verifier(value, out t)) return;
                m_SubMeshes = new List<int[]> { t };
                m_Topologies = new[] { MeshTopology.Triangles };
                RecalculateBounds();
            }
        }

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set
            {
                while (m_SubMeshes.Count > value) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
                while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
                Array.Resize(ref m_Topologies, value);
            }
        }

        // Comme Unity: des indices hors des sommets sont refusés (erreur au journal, rien ne change).
        bool Verifier(IEnumerable<int> indices, out int[] res)
        {
            res = indices == null ? new int[0] : indices.ToArray();
            foreach (int i in res)
                if (i < 0 || i >= m_Vertices.Length)
                {
                    Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: " + res.Length + ", VertexCount: " + m_Vertices.Length);
                    return false;
                }
            return true;
        }

        public void SetTriangles(int[] triangles, int submesh) => SetIndices(triangles, MeshTopology.Triangles, submesh);
        public void SetTriangles(List<int> triangles, int submesh) => SetIndices(triangles.ToArray(), MeshTopology.Triangles, submesh);
        public int[] GetTriangles(int submesh) => Copie(m_SubMeshes[submesh]);
        /// <summary>
        /// Bounds are left unchanged here, whereas Unity's SetTriangles and SetIndices recalculate
        /// them unless asked not to.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            if (submesh < 0 || submesh >= m_SubMeshes.Count) throw new IndexOutOfRangeException("Mesh: submesh index out of range.");
            int[] t;
            if (!Verifier(indices, out t)) return;
            m_SubMeshes[submesh] = t;
            m_Topologies[submesh] = topology;
        }
        public int[] GetIndices(int submesh) => Copie(m_SubMeshes[submesh]);
        public MeshTopology GetTopology(int submesh) => m_Topologies[submesh];

        public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
        public void SetNormals(List<Vector3> inNormals) { normals = inNormals.ToArray(); }
        /// <summary>
        /// Channels other than 0 and 1 are silently dropped here, while Unity stores UV channels 0
        /// to 7.
        /// </summary>
        public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); else if (channel == 1) uv2 = uvs.ToArray(); }
        public void SetColors(List<Color> inColors) { colors = inColors.ToArray(); }

        public void Clear() => Clear(true);
        /// <summary>
        /// keepVertexLayout is ignored; no vertex layout is modelled here, so both overloads clear
        /// alike.
        /// </summary>
        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Tangents = new Vector4[0];
            m_Uv = new Vector2[0]; m_Uv2 = new Vector2[0]; m_Colors = new Color[0]; m_BoneWeights = new BoneWeight[0];
            m_SubMeshes = new List<int[]> { new int[0] };
            m_Topologies = new[] { MeshTopology.Triangles };
            bounds = new Bounds();
        }

        internal Mesh Dupliquer()
        {
            var m = Instantiate(this);
            m.name = name + " Instance";
            return m;
        }

        /// <summary>
        /// These three do nothing here; in Unity, UploadMeshData(true) also makes the mesh
        /// unreadable from script, while this stub keeps every array readable.
        /// </summary>
        public void MarkDynamic() { }
        public void Optimize() { }
        public void UploadMeshData(bool markNoLongerReadable) { }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (var v in m_Vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            var b = new Bounds();
            b.SetMinMax(min, max);
            bounds = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            for (int s = 0; s < m_SubMeshes.Count; s++)
            {
                if (m_Topologies[s] != MeshTopology.Triangles) continue;
                int[] t = m_SubMeshes[s];
                for (int i = 0; i + 2 < t.Length; i += 3)
                {
                    Vector3 a = m_Vertices[t[i]], f = Vector3.Cross(m_Vertices[t[i + 1]] - a, m_Vertices[t[i + 2]] - a);
                    n[t[i]] += f; n[t[i + 1]] += f; n[t[i + 2]] += f;
                }
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }

        public void CombineMeshes(CombineInstance[] combine) => CombineMeshes(combine, true, true);
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) => CombineMeshes(combine, mergeSubMeshes, true);
        /// <summary>
        /// Tangents are not combined here and come out empty after the Clear below, whereas Unity's
        /// CombineMeshes carries them over.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var verts = new List<Vector3>(); var norms = new List<Vector3>(); var uvs = new List<Vector2>(); var uvs2 = new List<Vector2>();
            var cols = new List<Color>(); var poids = new List<BoneWeight>(); var subs = new List<int[]>();
            bool avecNormales = true, avecUv = true, avecUv2 = true, avecCouleurs = true, avecPoids = true;
            var fusion = new List<int>();
            foreach (var ci in combine)
            {
                Mesh m = ci.mesh;
                if (m == null) continue;
                int decalage = verts.Count;
                foreach (var v in m.m_Vertices) verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
                foreach (var v in m.m_Normals) norms.Add(useMatrices ? ci.transform.MultiplyVector(v).normalized : v);
                uvs.AddRange(m.m_Uv); uvs2.AddRange(m.m_Uv2); cols.AddRange(m.m_Colors); poids.AddRange(m.m_BoneWeights);
                avecNormales &= m.m_Normals.Length == m.vertexCount; avecUv &= m.m_Uv.Length == m.vertexCount;
                avecUv2 &= m.m_Uv2.Length == m.vertexCount; avecCouleurs &= m.m_Colors.Length == m.vertexCount;
                avecPoids &= m.m_BoneWeights.Length == m.vertexCount;
                int[] idx = m.m_SubMeshes[Mathf.Clamp(ci.subMeshIndex, 0, m.m_SubMeshes.Count - 1)].Select(i => i + decalage).ToArray();
                if (mergeSubMeshes) fusion.AddRange(idx); else subs.Add(idx);
            }
            Clear();
            m_Vertices = verts.ToArray();
            if (avecNormales) m_Normals = norms.ToArray();
            if (avecUv) m_Uv = uvs.ToArray();
            if (avecUv2) m_Uv2 = uvs2.ToArray();
            if (avecCouleurs) m_Colors = cols.ToArray();
            if (avecPoids) m_BoneWeights = poids.ToArray();
            if (mergeSubMeshes) subs.Add(fusion.ToArray());
            if (subs.Count == 0) subs.Add(new int[0]);
            m_SubMeshes = subs;
            m_Topologies = subs.Select(s => MeshTopology.Triangles).ToArray();
            RecalculateBounds();
        }

        // Built-in meshes of GameObject.CreatePrimitive, with Unity's sizes.
        public static Mesh Primitive(PrimitiveType type)
        {
            // Shapes and sizes follow Unity's primitives, but this stub builds its own vertex
            // layout, counts and UVs, which need not match Unity's meshes.
            var c = new Constructeur();
            switch (type)
            {
                case PrimitiveType.Cube:
                    foreach (var n in new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back })
                    {
                        Vector3 u = Math.Abs(n.y) > 0.5f ? Vector3.right : Vector3.up, v = Vector3.Cross(n, u);
                        c.Carre(n * 0.5f, u * 0.5f, v * 0.5f, n);
                    }
                    break;
                case PrimitiveType.Quad:
                    c.Carre(Vector3.zero, new Vector3(0.5f, 0f, 0f), new Vector3(0f, 0.5f, 0f), Vector3.back);
                    break;
                case PrimitiveType.Plane:
                    c.Grille(10, 10f);
                    break;
                case PrimitiveType.Sphere:
                    c.Sphere(0.5f, 0f);
                    break;
                case PrimitiveType.Capsule:
                    c.Sphere(0.5f, 0.5f);
                    break;
                case PrimitiveType.Cylinder:
                    c.Cylindre(0.5f, 1f, 20);
                    break;
            }
            var mesh = new Mesh { name = type.ToString() };
            mesh.m_Vertices = c.v.ToArray();
            mesh.m_Normals = c.n.ToArray();
            mesh.m_Uv = c.uv.ToArray();
            mesh.m_SubMeshes[0] = c.t.ToArray();
            mesh.RecalculateBounds();
            return mesh;
        }

        class Constructeur
        {
            public List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
            public List<Vector2> uv = new List<Vector2>();
            public List<int> t = new List<int>();

            int Point(Vector3 p, Vector3 normale, Vector2 coord) { v.Add(p); n.Add(normale); uv.Add(coord); return v.Count - 1; }

            // Triangle tourné pour que Cross(b - a, c - a) suive la normale voulue (ordre de Unity).
            void Triangle(int a, int b, int c, Vector3 normale)
            {
                Vector3 f = Vector3.Cross(v[b] - v[a], v[c] - v[a]);
                if (f.sqrMagnitude < 1e-14f) return;
                if (Vector3.Dot(f, normale) < 0f) { int x = b; b = c; c = x; }
                t.Add(a); t.Add(b); t.Add(c);
            }

            public void Carre(Vector3 centre, Vector3 u, Vector3 w, Vector3 normale)
            {
                int a = Point(centre - u - w, normale, new Vector2(0f, 0f)), b = Point(centre + u - w, normale, new Vector2(1f, 0f));
                int c = Point(centre - u + w, normale, new Vector2(0f, 1f)), d = Point(centre + u + w, normale, new Vector2(1f, 1f));
                Triangle(a, d, b, normale); Triangle(d, a, c, normale);
            }

            public void Grille(int cases, float taille)
            {
                for (int j = 0; j <= cases; j++)
                    for (int i = 0; i <= cases; i++)
                        Point(new Vector3(taille * (0.5f - (float)i / cases), 0f, taille * (0.5f - (float)j / cases)), Vector3.up, new Vector2((float)i / cases, (float)j / cases));
                for (int j = 0; j < cases; j++)
                    for (int i = 0; i < cases; i++)
                    {
                        int a = j * (cases + 1) + i, b = a + 1, c = a + cases + 1, d = c + 1;
                        Triangle(a, b, d, Vector3.up); Triangle(a, d, c, Vector3.up);
                    }
            }

            // Sphère en longitude/latitude; demiHauteur > 0 écarte les deux hémisphères (capsule),
            // l'équateur doublé bordant le cylindre.
            public void Sphere(float rayon, float demiHauteur)
            {
                const int lon = 24, lat = 16;
                var rangs = new List<float[]>();
                for (int j = 0; j <= lat; j++)
                {
                    if (demiHauteur > 0f && j == lat / 2)
                    {
                        rangs.Add(new[] { (float)j, demiHauteur });
                        rangs.Add(new[] { (float)j, -demiHauteur });
                    }
                    else rangs.Add(new[] { (float)j, j < lat / 2 ? demiHauteur : -demiHauteur });
                }
                int debut = v.Count;
                for (int k = 0; k < rangs.Count; k++)
                {
                    float phi = Mathf.PI * rangs[k][0] / lat, y = Mathf.Cos(phi), r = Mathf.Sin(phi);
                    for (int i = 0; i <= lon; i++)
                    {
                        float theta = 2f * Mathf.PI * i / lon;
                        var normale = new Vector3(r * Mathf.Cos(theta), y, r * Mathf.Sin(theta));
                        Point(normale * rayon + new Vector3(0f, rangs[k][1], 0f), normale, new Vector2((float)i / lon, 1f - (float)k / (rangs.Count - 1)));
                    }
                }
                for (int k = 0; k + 1 < rangs.Count; k++) Bande(debut, k, lon);
            }

            void Bande(int debut, int j, int lon)
            {
                for (int i = 0; i < lon; i++)
                {
                    int a = debut + j * (lon + 1) + i, b = a + 1, c = a + lon + 1, d = c + 1;
                    Vector3 normale = n[a] + n[b] + n[c] + n[d];
                    Triangle(a, b, d, normale); Triangle(a, d, c, normale);
                }
            }

            public void Cylindre(float rayon, float demiHauteur, int cotes)
            {
                int bas = v.Count;
                for (int i = 0; i <= cotes; i++)
                {
                    float theta = 2f * Mathf.PI * i / cotes;
                    var normale = new Vector3(Mathf.Cos(theta), 0f, Mathf.Sin(theta));
                    Point(normale * rayon + new Vector3(0f, -demiHauteur, 0f), normale, new Vector2((float)i / cotes, 0f));
                    Point(normale * rayon + new Vector3(0f, demiHauteur, 0f), normale, new Vector2((float)i / cotes, 1f));
                }
                for (int i = 0; i < cotes; i++)
                {
                    int a = bas + 2 * i, b = a + 1, c = a + 2, d = a + 3;
                    Vector3 normale = n[a] + n[c];
                    Triangle(a, b, d, normale); Triangle(a, d, c, normale);
                }
                foreach (float s in new[] { 1f, -1f })
                {
                    var normale = new Vector3(0f, s, 0f);
                    int centre = Point(normale * demiHauteur, normale, new Vector2(0.5f, 0.5f));
                    for (int i = 0; i <= cotes; i++)
                    {
                        float theta = 2f * Mathf.PI * i / cotes;
                        Point(new Vector3(rayon * Mathf.Cos(theta), s * demiHauteur, rayon * Mathf.Sin(theta)), normale, new Vector2(0.5f + 0.5f * Mathf.Cos(theta), 0.5f + 0.5f * Mathf.Sin(theta)));
                    }
                    for (int i = 0; i < cotes; i++) Triangle(centre, centre + 1 + i, centre + 2 + i, normale);
                }
            }
        }
    }
}
