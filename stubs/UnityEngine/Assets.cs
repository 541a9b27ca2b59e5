// Stand-in for Unity's engine: rendering, sound, particles, UI and assets hold their values only; no art ships,
// so a loaded asset is a blank placeholder named after its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
        internal byte[] data = new byte[0];

        /// <summary>
        /// Counts the clip's raw bytes, unlike Unity, where samples is the clip's length in
        /// samples.
        /// </summary>
        public int samples => data.Length;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] _positions) => positions = _positions;
        public Vector3 GetPosition(int _index) => positions[_index];
    }

    public class Animator : Component
    {
        public float speed = 1;
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Any name is stored here, whereas Unity's Animator keeps only the parameters its
        /// controller defines.
        /// </summary>
        public void SetBool(string _name, bool _value) => bools[_name] = _value;
        public bool GetBool(string _name) => bools.GetValueOrDefault(_name);
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, isPlaying;

        public void Play() => isPlaying = clip;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public Color startColor = Color.white;
        public MinMaxCurve startSize = new MinMaxCurve(1, 1);
        public int maxParticles = 1000;
        [NonSerialized] internal List<ParticleCollisionEvent> collisions = new List<ParticleCollisionEvent>();

        public MainModule main => new MainModule { system = this };

        public void Play() => isPlaying = true;

        public struct MainModule
        {
            internal ParticleSystem system;

            public Color startColor
            {
                get { return system.startColor; }
                set { system.startColor = value; }
            }

            public MinMaxCurve startSize
            {
                get { return system.startSize; }
                set { system.startSize = value; }
            }

            public int maxParticles
            {
                get { return system.maxParticles; }
                set { system.maxParticles = value; }
            }
        }

        public struct MinMaxCurve
        {
            public float constantMin, constantMax;

            public MinMaxCurve(float _min, float _max)
            {
                constantMin = _min;
                constantMax = _max;
            }
        }
    }

    public struct ParticleCollisionEvent
    {
        public Component colliderComponent;
        public Vector3 intersection;
    }

    public static class ParticlePhysicsExtensions
    {
        // The collisions of this system's particles with _other, as Host.ParticleHit reports them.
        public static int GetCollisionEvents(this ParticleSystem _system, GameObject _other, List<ParticleCollisionEvent> _events)
        {
            _events.Clear();
            _events.AddRange(_system.collisions.Where(collision => collision.colliderComponent.gameObject == _other));
            return _events.Count;
        }
    }

    // Editor drawing: nothing is drawn here.
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireCube(Vector3 _center, Vector3 _size)
        {
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Always gives a new blank object named after the path, where Unity returns null when no
        /// asset exists there.
        /// </summary>
        public static T Load<T>(string _path) where T : Object, new() => new T { name = _path };
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float _seconds)
        {
            seconds = _seconds;
        }
    }

    // Reads a file:// address at once; a missing file gives an empty clip, as Unity's does.
    public class WWW
    {
        private byte[] bytes;

        public WWW(string _url)
        {
            string path = new Uri(_url).LocalPath;
            bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }

        public AudioClip GetAudioClip() => new AudioClip { data = bytes };
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Component
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class RawImage : Component
    {
        public Color color = Color.white;
    }

    public class Toggle : Component
    {
        public bool isOn;
    }

    public class Slider : Component
    {
        public float value;
    }

    public class Dropdown : Component
    {
        public List<OptionData> options = new List<OptionData>();
        public int value;

        public class OptionData
        {
            public string text;

            public OptionData(string _text)
            {
                text = _text;
            }
        }
    }
}
