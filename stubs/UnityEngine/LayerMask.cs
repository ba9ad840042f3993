// Stand-in for Unity's LayerMask: a bit mask of layers, with the project's layer names.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        static readonly string[] noms = new string[32];

        static LayerMask()
        {
            // Layer names are fixed here, while Unity reads them from the project's layer
            // settings.
            noms[0] = "Default"; noms[1] = "TransparentFX"; noms[2] = "Ignore Raycast"; noms[4] = "Water"; noms[5] = "UI";
            noms[8] = "glow"; noms[9] = "projector"; noms[10] = "Filaire"; noms[11] = "Import";
        }

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };

        public static int NameToLayer(string layerName) => Array.IndexOf(noms, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? (noms[layer] ?? "") : "";

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l != -1) m |= 1 << l;
            }
            return m;
        }
    }
}
