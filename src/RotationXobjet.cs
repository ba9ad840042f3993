/*
 * Rotation gizmo for the X axis. Start finds the selection panel and the object manager, builds a
 * small grab sphere and a thin torus as children of this object, then hides both until Activer
 * shows them. Once selection sets actif, LateUpdate turns each frame of mouse drag into a running
 * angle and passes it to the manager. Releasing the button calls deselection, which gives
 * selection back to the panel.
 */
using UnityEngine;

public class RotationXobjet : MonoBehaviour {

    public Material mat;

    public GameObject gao;

    public bool actif;

    public float angle;

    private GameObject gSphere;

    private GameObject gTore;

    /// <summary>
    /// Major radius of the torus ring, measured from its centre to the middle of the tube.
    /// </summary>
    public float radius1 = 1f;

    /// <summary>
    /// Minor radius, the thickness of the tube around the ring.
    /// </summary>
    public float radius2 = 0.02f;

    public float delta = 1;

    private float angleDepart;

    /// <summary>
    /// Running drag angle. It keeps adding up from one drag to the next, so the manager always gets
    /// a total, not a per-frame step.
    /// </summary>
    private float alpha;

    public Vector3 axe = new Vector3(1, 0, 0);

    public panelSelection selectionPanel;

    public ObjectManager managerObjet;
    /// <summary>
    /// Zero routes the angle to RotationXViaInput; any positive value routes it to
    /// RotationXViaInput2.
    /// </summary>
    public int index;

    // Use this for initialization
    private void Start()
    {
        selectionPanel = GameObject.Find("Canvas/BackgroundSelection").GetComponent<panelSelection>();
        managerObjet = GameObject.FindGameObjectsWithTag("MANAGER")[0].GetComponent<ObjectManager>();
        // Both builders read mat, so it must be assigned before Start runs.
        createSphere();
        createTorus();
        gSphere.SetActive(false);
        gTore.SetActive(false);

    }


    private void LateUpdate()
    {
        if (actif)
        {
            if (Input.GetMouseButton(0))
            {
                // Horizontal and vertical mouse motion are added together, so dragging right or up
                // turns one way. Example: an axis sum of 0.5 over a 0.02 s frame gives delta 0.02.
                delta = 2 * (Input.GetAxis("Mouse X") + Input.GetAxis("Mouse Y")) * Time.deltaTime;
                if (delta != 0)
                {
                    // Continuing the example, 5000 × 0.02 × π/180 adds about 1.745 to alpha. The
                    // manager receives it truncated to an int.
                    alpha += 5000 * delta * Mathf.PI / 180;
                    if (index == 0)
                    {
                        managerObjet.RotationXViaInput((int)alpha);
                    }
                    if (index > 0)
                        managerObjet.RotationXViaInput2((int)alpha);
                }
        
            }
            if (Input.GetMouseButtonUp(0)) { deselection(); }
        }
    }

    public void selection()
    {
        // The torus renders with mat itself, so this colour change shows on the ring. The sphere
        // uses its own copy of mat and is not affected.
        mat.color = new Color(1, 1, 0, 0);
        actif = true;

    }

    public void deselection()
    {
        mat.color = new Color(0, 0, 1, 0);
        actif = false;
        // Lets the panel accept a new selection again.
        selectionPanel.Selectionnable = true;

    }

    public void rotationner()
    {
        // Sets an absolute local rotation of angle degrees about axe, replacing any earlier
        // rotation.
        Vector3 rotationEuler = axe * (angle);
        gameObject.transform.localRotation = Quaternion.Euler(rotationEuler);
        angleDepart += angle;

    }

    public void reinitRotate()
    {
        // Rotates by -angle on top of the current rotation; it does not set an absolute value.
        Vector3 rotationEuler = axe * (-angle);
        gameObject.transform.Rotate(rotationEuler);
    }




    public void Desactiver()
    {
        actif = false;
        mat.color = new Color(0, 0, 1, 0);
        gSphere.SetActive(false);
        gTore.SetActive(false);
    }

    public void Activer()
    {
        gSphere.SetActive(true);
        gTore.SetActive(true);
    }

    public void createSphere()
    {
        gSphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        gSphere.name = "SpherePivoX";
        Renderer renderer = gSphere.GetComponent<Renderer>();
        // The sphere gets a copy of mat, so its white colour leaves the shared material alone.
        renderer.material = new Material(mat);
        renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        renderer.receiveShadows = false;
        renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        gSphere.transform.SetParent(gameObject.transform);
        gSphere.transform.localPosition = new Vector3(0, 1, 0);
        gSphere.transform.localRotation = Quaternion.identity;
        gSphere.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);


        // The trigger holds a reference back to this script.
        triggerForRotationX t = gSphere.AddComponent<triggerForRotationX>();
        t.scriptRotation = this;
    }

    public void createTorus()
    {
        gTore = new GameObject("PivoX");
        gTore.transform.SetParent(gameObject.transform);
        gTore.transform.localPosition = Vector3.zero;
        // The torus is built in the XZ plane around Y. A 90° turn about Z lines its axis up with
        // X.
        gTore.transform.localRotation = Quaternion.Euler(0, 0, 90);
        MeshFilter filter = gTore.AddComponent<MeshFilter>();
        MeshRenderer renderer = gTore.AddComponent<MeshRenderer>();
        renderer.material = mat;
        renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        renderer.receiveShadows = false;


        Mesh m = filter.mesh;
        m.Clear();

        int seg1Count = 24;
        int seg2Count = 12;

        // 25 × 13 = 325 vertices. The extra ring and the extra column repeat the first ones, so
        // UVs can run from 0 to 1 across the seam.
        Vector3[] vertices = new Vector3[(seg1Count + 1) * (seg2Count + 1)];
        float _2pi = Mathf.PI * 2f;

        for (int seg1 = 0; seg1 <= seg1Count; seg1++)
        {
            // The last index wraps to angle 0, so the seam vertices sit in the same place as the
            // first ones.
            int seg1wrapped = ((seg1 == seg1Count) ? 0 : seg1);
            float seg1f = (float)seg1wrapped / (float)seg1Count;
            float seg1angle = seg1f * _2pi;

            Vector3 seg1point = new Vector3(Mathf.Cos(seg1angle) * radius1, 0f, Mathf.Sin(seg1angle) * radius1);

            for (int seg2 = 0; seg2 <= seg2Count; seg2++)
            {
                int seg2wrapped = ((seg2 == seg2Count) ? 0 : seg2);
                float seg2f = (float)seg2wrapped / (float)seg2Count;
                float seg2angle = seg2f * _2pi;

                // Builds a point on the tube cross-section, then turns it about Y to follow the
                // ring.
                Vector3 offset = Quaternion.AngleAxis(-seg1angle * Mathf.Rad2Deg, Vector3.up) *
                                                     new Vector3(Mathf.Sin(seg2angle) * radius2, Mathf.Cos(seg2angle) * radius2);

                //translate the point along the circle
                vertices[seg2 + seg1 * (seg2Count + 1)] = seg1point + offset;
            }
        }

        //normals
        Vector3[] normals = new Vector3[vertices.Length];
        for (int seg1 = 0; seg1 <= seg1Count; seg1++)
        {
            //wrapped because we want the last and first vert to be equal,
            int seg1wrapped = ((seg1 == seg1Count) ? 0 : seg1);
            float seg1f = (float)seg1wrapped / (float)seg1Count;
            float seg1angle = seg1f * _2pi;

            //the point we rotate around
            Vector3 seg1point = new Vector3(Mathf.Cos(seg1angle) * radius1, 0f, Mathf.Sin(seg1angle) * radius1);
            for (int seg2 = 0; seg2 <= seg2Count; seg2++)
            {
                // Each normal points from the ring centre at that segment out to the vertex.
                normals[seg2 + seg1 * (seg2Count + 1)] = (vertices[seg2 + seg1 * (seg2Count + 1)] - seg1point).normalized;
            }
        }

        //UVs
        Vector2[] uvs = new Vector2[vertices.Length];
        for (int seg1 = 0; seg1 <= seg1Count; seg1++)
        {
            for (int seg2 = 0; seg2 <= seg2Count; seg2++)
            {
                uvs[seg2 + seg1 * (seg2Count + 1)] = new Vector2((float)seg1 / (float)seg1Count, (float)seg2 / (float)seg2Count);
            }
        }


        //TRIANGLES/

        //vertex count
        int vertexCount = vertices.Length;
        // Room for 650 triangles. The loops fill 25 × 12 quads, which is 1800 of the 1950 indices;
        // the remaining entries stay 0.
        int triangleCount = vertexCount * 2;
        int indexCount = triangleCount * 3;
        int[] triangles = new int[indexCount];

        int c = 0;
        for (int seg1 = 0; seg1 <= seg1Count; seg1++)
        {
            for (int seg2 = 0; seg2 <= seg2Count - 1; seg2++)
            {
                int current = seg2 + seg1 * (seg2Count + 1);
                // On the last ring, next wraps back to the first ring.
                int next = seg2 + ((seg1 < (seg1Count)) ? (seg1 + 1) * (seg2Count + 1) : 0);
                // Stops writing before an index group could overrun the array.
                if (c < triangles.Length - 6)
                {
                    triangles[c++] = current;
                    triangles[c++] = next;
                    triangles[c++] = next + 1;

                    triangles[c++] = current;
                    triangles[c++] = next + 1;
                    triangles[c++] = current + 1;
                }
            }
        }


        m.vertices = vertices;
        m.normals = normals;
        m.uv = uvs;
        m.triangles = triangles;

        //calculates the bounding box of the mesh.
        m.RecalculateBounds();

        //Optimizes the mesh for display performance.
        m.Optimize();


    }

}
