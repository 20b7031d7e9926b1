// Stands in for the Spine animation runtime: the skeleton's bones and slots, and the attachments that the skin changer swaps.
using System.Collections.Generic;

namespace Spine
{
    // No bone or slot data is kept: every name answers, made on first ask.
    public class Skeleton
    {
        readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

        public Bone FindBone(string boneName)
        {
            if (boneName == null) return null;
            if (!bones.TryGetValue(boneName, out var bone)) bones[boneName] = bone = new Bone();
            return bone;
        }

        // A slot starts with a region attachment named after it.
        public Slot FindSlot(string slotName)
        {
            if (slotName == null) return null;
            if (!slots.TryGetValue(slotName, out var slot)) slots[slotName] = slot = new Slot { Attachment = new RegionAttachment(slotName) };
            return slot;
        }
    }

    // A bone sits at its skeleton's origin, unrotated (see BoneExtensions).
    public class Bone
    {
        internal Bone()
        {
        }
    }

    public class Slot
    {
        internal Slot()
        {
        }

        public Attachment Attachment { get; set; }
    }

    public abstract class Attachment
    {
        protected Attachment(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class RegionAttachment : Attachment
    {
        public float[] offset = new float[8];
        public float y;

        public RegionAttachment(string name) : base(name)
        {
        }

        public object RendererObject { get; set; }
        public string Path { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float X { get; set; }
        public float Y { get => y; set => y = value; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float[] UVs { get; } = new float[8];

        // The four corners' texture coordinates; nothing is drawn, so rotate changes nothing.
        public void SetUVs(float u, float v, float u2, float v2, bool rotate)
        {
            new[] { u, v2, u, v, u2, v, u2, v2 }.CopyTo(UVs, 0);
        }
    }

    public class MeshAttachment : Attachment
    {
        public int[] triangles;

        public MeshAttachment(string name) : base(name)
        {
        }

        public object RendererObject { get; set; }
        public string Path { get; set; }
        public int[] Bones { get; set; }
        public int[] Edges { get; set; }
        public int[] Triangles { get => triangles; set => triangles = value; }
        public float[] Vertices { get; set; }
        public int WorldVerticesLength { get; set; }
        public int HullLength { get; set; }
        public bool RegionRotate { get; set; }
        public float RegionU { get; set; }
        public float RegionV { get; set; }
        public float RegionU2 { get; set; }
        public float RegionV2 { get; set; }
        public float[] RegionUVs { get; set; }
        public float[] UVs { get; private set; }

        // Maps the mesh's 0..1 coordinates into the region; nothing is drawn, so RegionRotate changes nothing.
        public void UpdateUVs()
        {
            var uv = RegionUVs ?? new float[0];
            UVs = new float[uv.Length];
            for (int i = 0; i + 1 < uv.Length; i += 2)
            {
                UVs[i] = RegionU + uv[i] * (RegionU2 - RegionU);
                UVs[i + 1] = RegionV + uv[i + 1] * (RegionV2 - RegionV);
            }
        }
    }

    public enum TextureWrap
    {
        ClampToEdge
    }

    public class AtlasPage
    {
        public string name;
        public int width, height;
        public TextureWrap uWrap, vWrap;
        public object rendererObject;
    }

    public class AtlasRegion
    {
        public AtlasPage page;
        public int width, height, originalWidth, originalHeight;
        public bool rotate;
    }
}
