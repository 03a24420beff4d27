// Stand-in for UnityEngine's renderers, sprites, camera, collider and audio components.
using System;
using System.Collections.Generic;
using System.Linq;
using Stubs;

namespace UnityEngine
{
    /// <summary>What a renderer draws, for its bounds: a size in world units before scaling.</summary>
    interface IDrawn
    {
        Vector3 drawnSize { get; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>The drawn sprite's size times the world scale.</summary>
        public Bounds bounds
        {
            get
            {
                // Unlike Unity, whose bounds are a world-space box with a centre that also follows
                // rotation, this stub gives only a size. That size is the first IDrawn component's
                // size times lossyScale, with each axis made positive, and it is zero when there
                // is no IDrawn.
                IDrawn drawn = gameObject.components.OfType<IDrawn>().FirstOrDefault();
                Vector3 size = Vector3.Scale(drawn == null ? Vector3.zero : drawn.drawnSize, transform.lossyScale);
                return new Bounds { size = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) };
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer, IDrawn
    {
        public Sprite sprite { get; set; }

        Vector3 IDrawn.drawnSize
        {
            // This stub always uses 100 pixels to a world unit and the whole texture. Unity
            // divides by the sprite's own pixelsPerUnit and measures the sprite's rect.
            get { return sprite == null ? Vector3.zero : new Vector3(sprite.texture.width / 100f, sprite.texture.height / 100f, 0f); }
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public class Sprite : Object
    {
        public Sprite(Texture2D texture)
        {
            this.texture = texture;
        }

        public Texture2D texture { get; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    /// <summary>Orthographic, looking down z; orthographicSize world units from the centre to the top.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 3.6f;

        public static Camera main
        {
            get { return Engine.objects.Where(go => go.tag == "MainCamera" && go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        float UnitsPerPixel
        {
            get { return 2f * orthographicSize / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays its clip for the clip's length unless looping, and says what is heard.</summary>
    public class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> playing = new List<AudioSource>();

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float reverbZoneMix { get; set; } = 1f;
        float elapsed;
        float delay;
        bool on;

        public bool isPlaying
        {
            get { return on && this != null; }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (clip == null)
            {
                return;
            }
            on = true;
            elapsed = 0f;
            this.delay = delay;
            if (!playing.Contains(this))
            {
                playing.Add(this);
            }
            if (delay <= 0f)
            {
                Heard();
            }
        }

        public void Stop()
        {
            if (on && loop)
            {
                Engine.Print("stopped: " + clip.name);
            }
            on = false;
        }

        void Heard()
        {
            Engine.Print("sound: " + clip.name + (loop ? " (loop)" : ""));
        }

        internal static void Step(float dt)
        {
            foreach (AudioSource s in playing.ToList())
            {
                if (!s.isPlaying || s.clip == null)
                {
                    s.on = false;
                    playing.Remove(s);
                }
                else if (s.delay > 0f)
                {
                    s.delay -= dt;
                    if (s.delay <= 0f)
                    {
                        s.Heard();
                    }
                }
                else
                {
                    s.elapsed += dt;
                    if (!s.loop && s.elapsed >= s.clip.length)
                    {
                        s.on = false;
                        playing.Remove(s);
                    }
                }
            }
        }
    }
}
