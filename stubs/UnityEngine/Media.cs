// Stand-in for the Unity engine: assets (Sprite, AudioClip, TextAsset...), Camera, Animator, ParticleSystem and AudioSource; nothing is drawn or played, state is recorded.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>Base of textures.</summary>
    public class Texture : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }

    /// <summary>A blank texture.</summary>
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>A blank sprite.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; } = new Texture2D();
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
    }

    /// <summary>A blank material.</summary>
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    /// <summary>A silent audio clip.</summary>
    public class AudioClip : Object
    {
        public float length => 0f;
    }

    /// <summary>Text file content from the Resources folder.</summary>
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }

        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    /// <summary>Orthographic camera; Camera.main is the first active one.</summary>
    public class Camera : Behaviour
    {
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;
        [field: SerializeField] public bool orthographic { get; set; } = true;

        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.Roots)
                {
                    Camera c = root.GetComponentInChildren<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2f * HalfWidth, c.y + (p.y - 0.5f) * 2f * orthographicSize, c.z + p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float vx = (p.x - c.x) / (2f * HalfWidth) + 0.5f, vy = (p.y - c.y) / (2f * orthographicSize) + 0.5f;
            return new Vector3(vx * Screen.width, vy * Screen.height, p.z - c.z);
        }
    }

    /// <summary>Animation state machine; records the parameters it is given.</summary>
    public class Animator : Behaviour
    {
        [field: SerializeField] public float speed { get; set; } = 1f;
        public string currentState { get; private set; }
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void Play(string stateName) { currentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime = 0f) { currentState = stateName; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
    }

    /// <summary>Particle effect; records whether it plays and the sprites it is given.</summary>
    public class ParticleSystem : Component
    {
        readonly TextureSheetAnimationModule sheet = new TextureSheetAnimationModule();
        readonly MainModule mainModule = new MainModule();

        public bool isPlaying { get; private set; }
        public TextureSheetAnimationModule textureSheetAnimation => sheet;
        public MainModule main => mainModule;

        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Clear() { }

        /// <summary>The sprites of the texture sheet.</summary>
        public class TextureSheetAnimationModule
        {
            public readonly List<Sprite> sprites = new List<Sprite>();

            public void SetSprite(int index, Sprite sprite)
            {
                while (sprites.Count <= index) sprites.Add(null);
                sprites[index] = sprite;
            }

            public void AddSprite(Sprite sprite) { sprites.Add(sprite); }
        }

        /// <summary>Main settings.</summary>
        public class MainModule
        {
            public bool loop { get; set; } = true;
            public float simulationSpeed { get; set; } = 1f;
        }
    }

    /// <summary>Sound player; records what it would play.</summary>
    public class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public bool mute { get; set; }
        [field: SerializeField] public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
    }

    /// <summary>Draws nothing; keeps its sorting order.</summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        [field: SerializeField] public int sortingOrder { get; set; }
        [field: SerializeField] public string sortingLayerName { get; set; } = "Default";
        [field: SerializeField] public Material material { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }
}
