/*
 * Swaps textures on a Spine skeleton at run time. On Start it subscribes to the AnimationBridge's
 * SkinChangeEvent. For every textureRegister entry whose eventName equals the event's name, it
 * finds the named slot and replaces that slot's region attachment with a copy that draws the given
 * texture. The copy gets a one-page atlas region built by CreateRegion and a new Sprites/Default
 * material holding the texture. CreateMeshAttachmentByTexture does the same for mesh attachments,
 * but the event handler does not call it.
 */
using Spine.Unity;
using UnityEngine;
using ZendaRa.StrategyGameKit;

[RequireComponent(typeof(SkeletonAnimation))]
public class SkinChanger : MonoBehaviour
{
    /// <summary>
    /// Entries are checked in order and every match is applied, so two entries sharing an eventName
    /// change two slots on one event.
    /// </summary>
    public TextureRegister[] textureRegister;

    SkeletonAnimation anim;
    AnimationBridge animationBridge;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<SkeletonAnimation>();
        animationBridge = GetComponent<AnimationBridge>();
        // AnimationBridge must sit on the same GameObject; events raised before Start are not
        // handled.
        animationBridge.SkinChangeEvent += OnSkinChanged;
    }

    void OnSkinChanged(object sender, SkinChangeEventArgs e)
    {
        for (int i = 0; i < textureRegister.Length; i++)
        {
            if (e.eventName.Equals(textureRegister[i].eventName))
            {
                // FindSlot gives null for an unknown slot name, which makes
                // CreateRegionAttachmentByTexture return without changing anything; the returned
                // material is discarded here.
                CreateRegionAttachmentByTexture(anim.skeleton.FindSlot(textureRegister[i].slotName), textureRegister[i].texture);
            }
        }
    }

    /// <summary>
    /// 根据图片替换插槽 ，一般用于替换单图
    /// </summary>
    public Material CreateRegionAttachmentByTexture(Spine.Slot slot, Texture2D texture)
    {
        // Returns null and leaves the slot untouched when the slot is null, its attachment is not
        // a region attachment, or the texture is null.
        if (slot == null)
        {
            return null;
        }
        if (!(slot.Attachment is Spine.RegionAttachment))
        {
            return null;
        }
        Spine.RegionAttachment ra = slot.Attachment as Spine.RegionAttachment;
        if (ra == null)
        {
            return null;
        }
        if (texture == null)
        {
            return null;
        }

        // Size, offset, position, rotation and scale come from the old attachment, so the texture
        // is stretched into the old attachment's box whatever its own pixel size.
        Spine.RegionAttachment raNew = new Spine.RegionAttachment(ra.Name);
        raNew.RendererObject = CreateRegion(texture);
        raNew.Width = ra.Width;
        raNew.Height = ra.Height;
        raNew.offset = ra.offset;
        raNew.Path = ra.Path;
        raNew.X = ra.X;
        raNew.y = ra.Y;
        raNew.Rotation = ra.Rotation;
        raNew.ScaleX = ra.ScaleX;
        raNew.ScaleY = ra.ScaleY;
        // UVs span the whole texture, u from 0 to 1 and v from 1 to 0, unrotated, which matches
        // the full-image region built by CreateRegion.
        raNew.SetUVs(0f, 1f, 1f, 0f, false);
        Material runtimeMaterial = new Material(Shader.Find("Sprites/Default"));
        runtimeMaterial.mainTexture = texture;
        (raNew.RendererObject as Spine.AtlasRegion).page.rendererObject = runtimeMaterial;
        slot.Attachment = raNew;
        return runtimeMaterial;
    }

    /// <summary>
    /// 直接替换贴图spine动态网格
    /// </summary>
    public Material CreateMeshAttachmentByTexture(Spine.Slot slot, Texture2D texture)
    {
        if (slot == null)
        {
            return null;
        }
        if (!(slot.Attachment is Spine.MeshAttachment))
        {
            return null;
        }
        Spine.MeshAttachment ma = slot.Attachment as Spine.MeshAttachment;
        if (ma == null)
        {
            return null;
        }
        if (texture == null)
        {
            return null;
        }

        Spine.MeshAttachment maNew = new Spine.MeshAttachment(ma.Name);
        maNew.RendererObject = CreateRegion(texture);//这句影响材质 
        maNew.Path = ma.Path;
        // Bones, edges, triangles, vertices and hull come from the old mesh; only the region and
        // its UV bounds are new.
        maNew.Bones = ma.Bones;
        maNew.Edges = ma.Edges;
        maNew.Triangles = ma.triangles;
        maNew.Vertices = ma.Vertices;
        maNew.WorldVerticesLength = ma.WorldVerticesLength;
        maNew.HullLength = ma.HullLength;
        maNew.RegionRotate = false;
        // Region bounds cover the whole texture with v running from 1 to 0; UpdateUVs then maps
        // RegionUVs into these bounds.
        maNew.RegionU = 0f;
        maNew.RegionV = 1f;
        maNew.RegionU2 = 1f;
        maNew.RegionV2 = 0f;
        maNew.RegionUVs = ma.RegionUVs;
        maNew.UpdateUVs();
        Material runtimeMaterial = new Material(Shader.Find("Sprites/Default"));
        runtimeMaterial.mainTexture = texture;
        (maNew.RendererObject as Spine.AtlasRegion).page.rendererObject = runtimeMaterial;
        slot.Attachment = maNew;
        return runtimeMaterial;
    }

    /// <summary>
    /// Builds a one-page atlas region exactly the texture's size, unrotated and clamped at the
    /// edges. The page gets no material here, so callers set page.rendererObject afterwards.
    /// </summary>
    Spine.AtlasRegion CreateRegion(Texture2D texture)
    {
        Spine.AtlasRegion region = new Spine.AtlasRegion();
        region.width = texture.width;
        region.height = texture.height;
        region.originalWidth = texture.width;
        region.originalHeight = texture.height;
        region.rotate = false;
        region.page = new Spine.AtlasPage();
        region.page.name = texture.name;
        region.page.width = texture.width;
        region.page.height = texture.height;
        region.page.uWrap = Spine.TextureWrap.ClampToEdge;
        region.page.vWrap = Spine.TextureWrap.ClampToEdge;
        return region;
    }
}
