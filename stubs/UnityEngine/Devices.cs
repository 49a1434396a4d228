// Stand-in for the Unity engine: device-side components and assets (vibration, audio, particles, renderers, materials, textures, sprites, camera, render settings, gizmos, text assets); they keep their values, nothing is drawn or played
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Handheld
    {
        /// <summary>
        /// Writes a console line instead of vibrating the device.
        /// </summary>
        public static void Vibrate()
        {
            Console.Out.WriteLine("Vibrate");
        }
    }

    public static class SystemInfo
    {
        // Megabytes of memory: this machine's.
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    public static class QualitySettings
    {
        private static int level;

        /// <summary>
        /// Only the index is stored, and it cannot be read back here, whereas Unity applies that
        /// level's settings and reports it through GetQualityLevel.
        /// </summary>
        public static void SetQualityLevel(int index) { level = index; }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept and the length, channel count, frequency and stream flag are
        /// ignored, unlike Unity, which allocates a clip of that shape.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;

        // Nothing is played: the last one-shot clip and its volume scale are kept.
        public AudioClip lastOneShot { get; private set; }
        public float lastOneShotVolume { get; private set; }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastOneShot = clip;
            lastOneShotVolume = volumeScale;
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        private bool m_Playing = true; // new particle systems play on awake
        private MinMaxCurve m_EmissionRate = new MinMaxCurve(10f);
        private MinMaxCurve m_Size = new MinMaxCurve(1f);

        public bool isPlaying { get { return m_Playing; } }

        // As in Unity, the children's systems play and stop with their parent's.
        public void Play()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
            {
                p.m_Playing = true;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
            {
                p.m_Playing = false;
            }
        }

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public SizeOverLifetimeModule sizeOverLifetime { get { return new SizeOverLifetimeModule(this); } }

        // The modules are views on their system: setting a copy's value sets the system's.
        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system)
            {
                m_System = system;
            }

            public MinMaxCurve rate
            {
                get { return m_System.m_EmissionRate; }
                set { m_System.m_EmissionRate = value; }
            }
        }

        public struct SizeOverLifetimeModule
        {
            private readonly ParticleSystem m_System;

            internal SizeOverLifetimeModule(ParticleSystem system)
            {
                m_System = system;
            }

            public MinMaxCurve size
            {
                get { return m_System.m_Size; }
                set { m_System.m_Size = value; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public float curveMultiplier;
            public AnimationCurve curve;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
                curveMultiplier = 0f;
                curve = null;
            }

            public MinMaxCurve(float multiplier, AnimationCurve curve)
            {
                constant = 0f;
                curveMultiplier = multiplier;
                this.curve = curve;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material m_SharedMaterial;
        private Material m_Instance;

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set
            {
                m_SharedMaterial = value;
                m_Instance = null;
            }
        }

        // The renderer's own copy of its material, made on first use as in Unity.
        public Material material
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material(Shader.Find("Standard"));
                    m_SharedMaterial = m_Instance;
                }
                return m_Instance;
            }
            set
            {
                m_SharedMaterial = value;
                m_Instance = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        // Every shader name is built in here: the same name gives the same shader.
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader shader))
            {
                shader = new Shader { name = name };
                shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;

        public Material(Shader shader)
        {
            name = shader != null ? shader.name : string.Empty;
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Texture2D : Object
    {
        private static Texture2D black;

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public static Texture2D blackTexture
        {
            get
            {
                if (black == null)
                {
                    black = new Texture2D(4, 4) { name = "BlackTexture" };
                }
                return black;
            }
        }

        // Takes a PNG or JPG file: the texture gets the image's size. Other data is refused.
        public bool LoadImage(byte[] data)
        {
            // Unlike Unity, no pixels are decoded here: only the width and height are read from
            // the file header.
            if (!ImageSize(data, out int w, out int h))
            {
                return false;
            }
            width = w;
            height = h;
            return true;
        }

        private static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 24)
            {
                return false;
            }
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            if (d[0] != 0xFF || d[1] != 0xD8)
            {
                return false;
            }
            // JPEG: walk the segments to the first start-of-frame marker.
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF)
                {
                    return false;
                }
                byte marker = d[i + 1];
                int len = (d[i + 2] << 8) | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + len;
            }
            return false;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored, whereas Unity's sprite takes its area and pivot
            // point from them.
            return new Sprite { texture = texture };
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text ?? string.Empty;
        }

        public string text { get; private set; }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
    }

    public static class RenderSettings
    {
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    }

    // Nothing is drawn: the spheres asked for are kept with their colour.
    public static class Gizmos
    {
        public struct Sphere
        {
            public Vector3 center;
            public float radius;
            public Color color;
        }

        public static Color color = Color.white;
        public static readonly List<Sphere> drawnSpheres = new List<Sphere>();

        public static void DrawSphere(Vector3 center, float radius)
        {
            drawnSpheres.Add(new Sphere { center = center, radius = radius, color = color });
        }
    }
}
