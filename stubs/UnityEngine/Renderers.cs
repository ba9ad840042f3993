// Stand-in for Unity's renderers and MeshFilter: materials (per-renderer copies as in Unity), meshes, world bounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        /// <summary>
        /// This is true whenever the renderer is enabled and its object is active. Unity's
        /// isVisible is true only while some camera, the scene view included, sees the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // Première lecture: copie propre à ce renderer, comme Unity.
        Material Instance(int i)
        {
            Material m = m_Materials[i];
            if (m == null || m.m_Proprietaire == GetInstanceID()) return m;
            var copie = new Material(m) { name = m.name + " (Instance)" };
            copie.m_Proprietaire = GetInstanceID();
            m_Materials[i] = copie;
            return copie;
        }

        public Material material
        {
            get { return m_Materials.Length > 0 ? Instance(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) Instance(i);
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        protected virtual Mesh MeshPourBornes()
        {
            var mf = GetComponent<MeshFilter>();
            return mf != null ? mf.sharedMesh : null;
        }

        public virtual Bounds bounds
        {
            get
            {
                Mesh m = MeshPourBornes();
                if (m == null) return new Bounds(transform.position, Vector3.zero);
                return Monde(m.bounds, transform.localToWorldMatrix);
            }
        }

        internal static Bounds Monde(Bounds local, Matrix4x4 l2w)
        {
            Vector3 c = l2w.MultiplyPoint3x4(local.center), e = local.extents;
            var ext = new Vector3(
                Mathf.Abs(l2w.m00) * e.x + Mathf.Abs(l2w.m01) * e.y + Mathf.Abs(l2w.m02) * e.z,
                Mathf.Abs(l2w.m10) * e.x + Mathf.Abs(l2w.m11) * e.y + Mathf.Abs(l2w.m12) * e.z,
                Mathf.Abs(l2w.m20) * e.x + Mathf.Abs(l2w.m21) * e.y + Mathf.Abs(l2w.m22) * e.z);
            return new Bounds(c, ext * 2f);
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        Transform[] m_Bones = new Transform[0];

        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get { return (Transform[])m_Bones.Clone(); } set { m_Bones = value == null ? new Transform[0] : (Transform[])value.Clone(); } }
        public bool updateWhenOffscreen { get; set; }

        protected override Mesh MeshPourBornes() => sharedMesh;
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

        // Comme Unity: mesh rend une copie propre à ce filtre (ou en crée un vide).
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) m_Mesh = new Mesh { m_Proprietaire = GetInstanceID() };
                else if (m_Mesh.m_Proprietaire != GetInstanceID())
                {
                    m_Mesh = m_Mesh.Dupliquer();
                    m_Mesh.m_Proprietaire = GetInstanceID();
                }
                return m_Mesh;
            }
            set { m_Mesh = value; if (value != null) value.m_Proprietaire = GetInstanceID(); }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];

        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float widthMultiplier { get; set; } = 1f;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { System.Array.Resize(ref m_Positions, value); }
        }
        public int numPositions { get { return positionCount; } set { positionCount = value; } }
        public void SetVertexCount(int count) { positionCount = count; }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) => m_Positions[index];
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < m_Positions.Length; i++) m_Positions[i] = positions[i];
        }
        public int GetPositions(Vector3[] positions)
        {
            int n = System.Math.Min(positions.Length, m_Positions.Length);
            System.Array.Copy(m_Positions, positions, n);
            return n;
        }

        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

        public override Bounds bounds
        {
            get
            {
                if (m_Positions.Length == 0) return new Bounds(transform.position, Vector3.zero);
                IEnumerable<Vector3> pts = useWorldSpace ? m_Positions : m_Positions.Select(p => transform.TransformPoint(p));
                var b = new Bounds(pts.First(), Vector3.zero);
                foreach (var p in pts) b.Encapsulate(p);
                b.Expand(System.Math.Max(startWidth, endWidth) * widthMultiplier);
                return b;
            }
        }
    }
}
