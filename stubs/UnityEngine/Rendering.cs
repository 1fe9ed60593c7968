// Stand-in for UnityEngine (Unity 4): renderers, materials, textures, cameras, lights, GUI and audio.
// Nothing is drawn and no sound is played; the state the scripts read back is kept.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material instance;
        // Like Unity, the first use of .material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if ((object)instance == null || instance != sharedMaterial) instance = sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                return instance;
            }
            set { instance = sharedMaterial = value; }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Texture mainTexture;
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            colors = new Dictionary<string, Color>(source.colors);
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // A valid 1x1 PNG: nothing is rendered, so there are no pixels to encode.
        public byte[] EncodeToPNG()
        {
            // The same 1x1 image comes back whatever width and height the texture was given,
            // unlike Unity, whose PNG has the texture's own size.
            return Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
        }
    }

    // A pinhole (or orthographic) projection looking down the camera's forward axis.
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5;
        public bool orthographic;

        public static Camera main
        {
            get { return Engine.behaviours.OfType<Camera>().FirstOrDefault(c => c.live && c.CompareTag("MainCamera")); }
        }

        float Height(float depth) { return orthographic ? 2 * orthographicSize : 2 * Math.Max(depth, 1e-4f) * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = Height(p.z);
            return new Vector3(p.x / (h * Aspect) + 0.5f, p.y / h + 0.5f, p.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = Height(position.z);
            Vector3 p = new Vector3((position.x - 0.5f) * h * Aspect, (position.y - 0.5f) * h, position.z);
            return transform.position + transform.rotation * p;
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }
    }

    public sealed class Light : Behaviour { }

    public enum TextAnchor { UpperLeft, LowerRight }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public sealed class AudioClip : Object
    {
        public float length;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, even for a clip that does not loop, unlike
        /// Unity, where it turns false once such a clip has played to its end.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ScriptableObject : Object { }
}
