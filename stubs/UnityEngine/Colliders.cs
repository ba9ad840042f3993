// Stand-in for Unity's colliders: shapes and world bounds only (there is no physics here).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal Mesh MeshDuFiltre()
        {
            var mf = GetComponent<MeshFilter>();
            return mf != null ? mf.sharedMesh : null;
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 m_Center, m_Size;
        bool m_Ajuste;

        // Comme à l'ajout dans Unity: la boîte épouse le mesh du MeshFilter, sinon un cube unité.
        void Ajuster()
        {
            // The fit runs lazily, on the first read or write of a shape property, so it uses
            // whatever mesh the MeshFilter holds at that moment, while Unity sizes the collider
            // when it is added.
            if (m_Ajuste) return;
            m_Ajuste = true;
            Mesh m = MeshDuFiltre();
            if (m != null) { m_Center = m.bounds.center; m_Size = m.bounds.size; }
            else { m_Center = Vector3.zero; m_Size = Vector3.one; }
        }

        public Vector3 center { get { Ajuster(); return m_Center; } set { Ajuster(); m_Center = value; } }
        public Vector3 size { get { Ajuster(); return m_Size; } set { Ajuster(); m_Size = value; } }
        public override Bounds bounds => Renderer.Monde(new Bounds(center, size), transform.localToWorldMatrix);
    }

    public class SphereCollider : Collider
    {
        Vector3 m_Center;
        float m_Radius;
        bool m_Ajuste;

        void Ajuster()
        {
            if (m_Ajuste) return;
            m_Ajuste = true;
            Mesh m = MeshDuFiltre();
            if (m != null) { m_Center = m.bounds.center; Vector3 e = m.bounds.extents; m_Radius = Mathf.Max(e.x, e.y, e.z); }
            else { m_Center = Vector3.zero; m_Radius = 0.5f; }
        }

        public Vector3 center { get { Ajuster(); return m_Center; } set { Ajuster(); m_Center = value; } }
        public float radius { get { Ajuster(); return m_Radius; } set { Ajuster(); m_Radius = value; } }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
            }
        }
    }

    public class CapsuleCollider : Collider
    {
        Vector3 m_Center;
        float m_Radius, m_Height;
        int m_Direction = 1;
        bool m_Ajuste;

        void Ajuster()
        {
            if (m_Ajuste) return;
            m_Ajuste = true;
            Mesh m = MeshDuFiltre();
            if (m != null)
            {
                Vector3 e = m.bounds.extents;
                m_Center = m.bounds.center;
                m_Direction = e.y >= e.x && e.y >= e.z ? 1 : (e.x >= e.z ? 0 : 2);
                m_Height = e[m_Direction] * 2f;
                m_Radius = Mathf.Max(e[(m_Direction + 1) % 3], e[(m_Direction + 2) % 3]);
            }
            else { m_Center = Vector3.zero; m_Radius = 0.5f; m_Height = 2f; }
        }

        public Vector3 center { get { Ajuster(); return m_Center; } set { Ajuster(); m_Center = value; } }
        public float radius { get { Ajuster(); return m_Radius; } set { Ajuster(); m_Radius = value; } }
        public float height { get { Ajuster(); return m_Height; } set { Ajuster(); m_Height = value; } }
        public int direction { get { Ajuster(); return m_Direction; } set { Ajuster(); m_Direction = value; } }

        public override Bounds bounds
        {
            get
            {
                Vector3 taille = new Vector3(radius * 2f, radius * 2f, radius * 2f);
                taille[direction] = Mathf.Max(height, radius * 2f);
                return Renderer.Monde(new Bounds(center, taille), transform.localToWorldMatrix);
            }
        }
    }

    public class MeshCollider : Collider
    {
        Mesh m_Mesh;
        bool m_Ajuste;

        public Mesh sharedMesh
        {
            get { if (!m_Ajuste) { m_Ajuste = true; m_Mesh = MeshDuFiltre(); } return m_Mesh; }
            set { m_Ajuste = true; m_Mesh = value; }
        }
        public bool convex { get; set; }

        public override Bounds bounds
        {
            get
            {
                Mesh m = sharedMesh;
                return m != null ? Renderer.Monde(m.bounds, transform.localToWorldMatrix) : base.bounds;
            }
        }
    }
}
