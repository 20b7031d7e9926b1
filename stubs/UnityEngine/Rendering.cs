// Stand-in for the Unity engine's art and rendering types: blank placeholders that keep their fields, and an orthographic camera.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width = 1;
        public int height = 1;
    }

    public sealed class Texture2D : Texture
    {
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
    }

    public sealed class Font : Object
    {
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader named by the argument; Unity's Shader.Find gives null when
        /// no shader of that name exists.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public sealed class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;

        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            color = source.color;
            mainTexture = source.mainTexture;
            shader = source.shader;
        }
    }

    public sealed class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public sealed class AudioClip : Object
    {
        public float length = 1f;
    }

    public sealed class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material material = new Material();

        public Material[] materials
        {
            // Gives a one-element array holding the single material, and the setter keeps only the
            // first entry, where a Unity renderer can hold several materials.
            get { return new[] { material }; }
            set { if (value.Length > 0) material = value[0]; }
        }

        public Material sharedMaterial
        {
            get { return material; }
            set { material = value; }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    // Orthographic camera: world units map to screen pixels around the camera's position.
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;

        public static Camera main
        {
            get
            {
                var tagged = GameObject.FindWithTag("MainCamera");
                return tagged != null ? tagged.GetComponent<Camera>() : null;
            }
        }

        float PixelsPerUnit
        {
            get { return Screen.height / (2f * orthographicSize); }
        }

        /// <summary>
        /// Every camera is treated as orthographic and unrotated here, whatever the orthographic
        /// flag holds; Unity's conversion also uses the camera's rotation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, p.z + c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }
    }
}
