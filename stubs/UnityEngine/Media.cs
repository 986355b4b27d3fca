// Stand-in for the Unity engine: assets (Sprite, AudioClip, TextAsset...), Camera, Animator, ParticleSystem and AudioSource; nothing is drawn or played, state is recorded.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>A blank sprite.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>A silent audio clip.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>Text file content from the Resources folder.</summary>
    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(byte[] bytes) { data = bytes; }

        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public override string ToString() => text;
    }

    /// <summary>Orthographic camera; Camera.main is the first active one.</summary>
    public class Camera : Behaviour
    {
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;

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
    }

    /// <summary>Animation state machine; records the parameters it is given.</summary>
    public class Animator : Behaviour
    {
        [field: SerializeField] public float speed { get; set; } = 1f;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
    }

    /// <summary>Particle effect; records the sprites it is given.</summary>
    public class ParticleSystem : Component
    {
        readonly TextureSheetAnimationModule sheet = new TextureSheetAnimationModule();

        public TextureSheetAnimationModule textureSheetAnimation => sheet;

        /// <summary>The sprites of the texture sheet.</summary>
        public class TextureSheetAnimationModule
        {
            public readonly List<Sprite> sprites = new List<Sprite>();

            public void SetSprite(int index, Sprite sprite)
            {
                while (sprites.Count <= index) sprites.Add(null);
                sprites[index] = sprite;
            }
        }
    }

    /// <summary>Sound player; records what it would play.</summary>
    public class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }
}
