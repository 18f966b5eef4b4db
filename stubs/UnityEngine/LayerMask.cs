// Stand-in for UnityEngine.LayerMask (Unity engine): Unity's built-in layers plus project layers named on first use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        int m_Mask;

        static readonly string[] s_BuiltIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        static string[] s_Names = NewTable();

        static string[] NewTable()
        {
            string[] t = new string[32];
            Array.Copy(s_BuiltIn, t, s_BuiltIn.Length);
            return t;
        }

        internal static void Reset() { s_Names = NewTable(); }

        // Project layers are not known to the stand-in: a new name gets the next free user layer (8..31).
        internal static int Define(string layerName)
        {
            for (int i = 8; i < 32; i++)
                if (s_Names[i] == null) { s_Names[i] = layerName; return i; }
            return -1;
        }

        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer > 31) return "";
            return s_Names[layer] ?? "";
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < 32; i++)
                if (s_Names[i] == layerName) return i;
            return Define(layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            if (layerNames == null) return 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l != -1) mask |= 1 << l;
            }
            return mask;
        }
    }
}
