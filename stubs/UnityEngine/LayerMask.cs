// Stand-in for the Unity engine's LayerMask, backed by one fixed table of layer names.
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] layerNames = BuildTable();

        private int mask;

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        /// <summary>
        /// Names come from this fixed table, while Unity reads the layers set in the project, so a
        /// project layer that is not listed here gives -1 from NameToLayer.
        /// </summary>
        private static string[] BuildTable()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Ground";
            names[9] = "Player";
            names[10] = "Enemy";
            names[11] = "PlayerBase";
            names[12] = "EnemyBase";
            return names;
        }

        public static implicit operator int(LayerMask mask) => mask.mask;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask result = default;
            result.mask = intVal;
            return result;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < layerNames.Length; i++)
            {
                if (layerNames[i] != null && layerNames[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= layerNames.Length)
            {
                return string.Empty;
            }
            return layerNames[layer] ?? string.Empty;
        }

        public static int GetMask(params string[] layerNames)
        {
            int result = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                {
                    result |= 1 << layer;
                }
            }
            return result;
        }
    }
}
