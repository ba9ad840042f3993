// Stand-in for Unity's RectTransform: anchors, pivot and size; position kept as anchoredPosition.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f), m_anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f), m_sizeDelta = new Vector2(100f, 100f);
        Vector3 m_anchored;

        internal RectTransform() { }

        internal void CopyRect(RectTransform s)
        {
            m_anchorMin = s.m_anchorMin; m_anchorMax = s.m_anchorMax;
            m_pivot = s.m_pivot; m_sizeDelta = s.m_sizeDelta; m_anchored = s.m_anchored;
        }

        Vector2 ParentSize => m_parent is RectTransform p ? p.rect.size : Vector2.zero;

        Vector2 AnchorReference
        {
            get
            {
                if (!(m_parent is RectTransform p)) return Vector2.zero;
                var r = p.rect;
                return new Vector2(r.xMin + r.width * Mathf.Lerp(m_anchorMin.x, m_anchorMax.x, m_pivot.x),
                                   r.yMin + r.height * Mathf.Lerp(m_anchorMin.y, m_anchorMax.y, m_pivot.y));
            }
        }

        internal override Vector3 LocalPos
        {
            get { var a = AnchorReference; return new Vector3(a.x + m_anchored.x, a.y + m_anchored.y, m_anchored.z); }
            set { var a = AnchorReference; m_anchored = new Vector3(value.x - a.x, value.y - a.y, value.z); }
        }

        public Vector2 anchoredPosition
        {
            get => new Vector2(m_anchored.x, m_anchored.y);
            set { m_anchored.x = value.x; m_anchored.y = value.y; hasChanged = true; }
        }
        public Vector3 anchoredPosition3D { get => m_anchored; set { m_anchored = value; hasChanged = true; } }
        public Vector2 anchorMin { get => m_anchorMin; set { m_anchorMin = value; hasChanged = true; } }
        public Vector2 anchorMax { get => m_anchorMax; set { m_anchorMax = value; hasChanged = true; } }
        public Vector2 pivot { get => m_pivot; set { m_pivot = value; hasChanged = true; } }
        public Vector2 sizeDelta { get => m_sizeDelta; set { m_sizeDelta = value; hasChanged = true; } }

        public Rect rect
        {
            get
            {
                var ps = ParentSize;
                float w = ps.x * (m_anchorMax.x - m_anchorMin.x) + m_sizeDelta.x;
                float h = ps.y * (m_anchorMax.y - m_anchorMin.y) + m_sizeDelta.y;
                return new Rect(-m_pivot.x * w, -m_pivot.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(m_sizeDelta, m_pivot);
            set
            {
                var d = value - offsetMin;
                sizeDelta = m_sizeDelta - d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - m_pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(m_sizeDelta, Vector2.one - m_pivot);
            set
            {
                var d = value - offsetMax;
                sizeDelta = m_sizeDelta + d;
                anchoredPosition += Vector2.Scale(d, m_pivot);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            var s = m_sizeDelta;
            s[i] = size - ParentSize[i] * (m_anchorMax[i] - m_anchorMin[i]);
            sizeDelta = s;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            var amin = m_anchorMin; var amax = m_anchorMax; var s = m_sizeDelta; var a = anchoredPosition;
            amin[axis] = amax[axis] = end ? 1f : 0f;
            s[axis] = size;
            a[axis] = end ? -inset - size * (1f - m_pivot[axis]) : inset + size * m_pivot[axis];
            anchorMin = amin; anchorMax = amax; sizeDelta = s; anchoredPosition = a;
        }

        /// <summary>
        /// A null array or one with fewer than four elements throws here, whereas Unity logs an
        /// error and returns.
        /// </summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            var m = localToWorldMatrix;
            for (int i = 0; i < 4; i++) fourCornersArray[i] = m.MultiplyPoint3x4(fourCornersArray[i]);
        }
    }
}
