// The Unity stand-in: UnityEngine.LayerMask. Unity's built-in layers have their numbers; the project's
// own layers (its settings are not here) get the free user layers 8 to 31 in the order first asked for.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static string[] ms_Names = NewNames();

        private int m_Mask;

        private static string[] NewNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m = new LayerMask();
            m.m_Mask = intVal;
            return m;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            for (int i = 0; i < 32; i++)
            {
                if (ms_Names[i] == layerName)
                {
                    return i;
                }
            }
            for (int i = 8; i < 32; i++)
            {
                if (ms_Names[i] == null)
                {
                    ms_Names[i] = layerName;
                    return i;
                }
            }
            return -1;
        }
    }
}
