// Stand-in for the Unity engine: assets, rendering, sound, animation, particles, camera and UI,
// each printing what a player would see or hear.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    /// <summary>
    /// A plain named image made by the host.
    /// </summary>
    public class Sprite : Object {
        public Sprite(string name) { this.name = name; }
    }

    public class TextAsset : Object {
        public string text { get; private set; }

        public TextAsset(string text) { this.text = text; }
    }

    public class AudioClip : Object {
        public float length { get; private set; }

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class Material : Object {
        public Color color = Color.white;
    }

    public class Renderer : Component {
        public Material material = new Material();
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Camera : Behaviour {
        /// <summary>
        /// The Camera on the active object tagged MainCamera.
        /// </summary>
        public static Camera main {
            get { return Engine.Live<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool loop;

        [NonSerialized]
        float endTime = float.NegativeInfinity;

        /// <summary>
        /// True until the clip's length has passed, or while it loops.
        /// </summary>
        public bool isPlaying { get { return Time.time < endTime; } }

        public void Play() {
            Engine.Out.WriteLine("[{0}] {1}", loop ? "music" : "sound", clip ? clip.name : "none");
            endTime = loop ? float.PositiveInfinity : Time.time + (clip ? clip.length : 0);
        }

        public void Stop() {
            endTime = float.NegativeInfinity;
        }
    }

    public class ParticleSystem : Component {
        public void Play() { Engine.Out.WriteLine("[particles] {0}: play", gameObject.name); }
        public void Stop() { Engine.Out.WriteLine("[particles] {0}: stop", gameObject.name); }
    }

    /// <summary>
    /// Plays no clips: it prints triggers, and sends the animation event that the host gave a
    /// trigger once its clip length has passed, unless another trigger was set since.
    /// </summary>
    public class Animator : Behaviour {
        public float speed = 1f;

        Dictionary<string, (string message, float length)> events = new Dictionary<string, (string, float)>();

        [NonSerialized]
        List<string> queued = new List<string>();
        [NonSerialized]
        string playing;
        [NonSerialized]
        float eventTime;

        /// <summary>
        /// The host's stand-in for an event at the end of the trigger's clip.
        /// </summary>
        public void AddEvent(string trigger, string message, float length) {
            events[trigger] = (message, length);
        }

        /// <summary>
        /// A trigger already set, or whose clip is still playing, is not set again.
        /// </summary>
        public void SetTrigger(string trigger) {
            if (trigger != playing && !queued.Contains(trigger)) {
                Engine.Out.WriteLine("[anim] {0}: {1}", gameObject.name, trigger);
                queued.Add(trigger);
            }
        }

        /// <summary>
        /// Drops a trigger not yet played.
        /// </summary>
        public void ResetTrigger(string trigger) {
            queued.Remove(trigger);
        }

        internal void PlayEvents() {
            foreach (string trigger in queued) {
                playing = events.ContainsKey(trigger) ? trigger : null;
                eventTime = Time.time + (playing != null ? events[trigger].length : 0);
            }
            queued.Clear();
            if (playing != null && Time.time >= eventTime) {
                string message = events[playing].message;
                playing = null;
                Engine.SendMessage(gameObject, message);
            }
        }
    }
}

namespace UnityEngine.UI {

    public class Text : Component {
        public string text;
    }

    public class Image : Component {
        public Sprite sprite;
        public float fillAmount = 1f;
    }
}
