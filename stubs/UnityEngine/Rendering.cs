// Stand-in for the Unity engine's camera, renderers, materials, animator, art assets and audio (no screen, no sound device).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed at 1920 by 1080 in this stub, while Unity reports the real size of
        /// the game window or display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.FindObjects(typeof(Camera), false, false))
                    if (c.enabled && c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        // Perspective projection: x and y in pixels, z the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var d = Math.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
            return new Vector3((p.x / (d * h * aspect) + 1) / 2 * pixelWidth, (p.y / (d * h) + 1) / 2 * pixelHeight, p.z);
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public Vector2 mainTextureOffset { get; set; }

        internal Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Renderer : Component
    {
        [NonSerialized] bool ownMaterial;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        // The first read gives this renderer its own copy of the shared material, as Unity does.
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    var source = sharedMaterial ?? new Material { name = "Default-Material" };
                    sharedMaterial = new Material(source) { name = source.name + " (Instance)" };
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    // Nothing is drawn, so there is no trail to clear.
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5;
        public bool emitting { get; set; } = true;

        public void Clear() { }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => state == name;
    }

    // No clips: Play records the state it was asked for.
    public class Animator : Behaviour
    {
        [NonSerialized] string state;

        public float speed { get; set; } = 1;

        // The events the clips' assets hold: playing a state calls its functions on this object after their time.
        public List<AnimationEvent> events = new List<AnimationEvent>();

        /// <summary>
        /// This stub ignores layer and normalizedTime, while Unity plays the state on the given
        /// layer, starting at the given normalized time.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            state = stateName;
            // Event times here are passed to Invoke as they stand and are not scaled by speed,
            // while in Unity the animator speed changes when the events fire.
            foreach (var e in events)
                if (e.stateName == stateName)
                    foreach (var mb in GetComponents<MonoBehaviour>())
                        if (Engine.FindMethod(mb.GetType(), e.functionName, 0) != null)
                            mb.Invoke(e.functionName, e.time);
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }

    [Serializable]
    public class AnimationEvent
    {
        public string stateName;
        public string functionName;
        public float time;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// This stub ignores pivot, while Unity stores it on the sprite it creates.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// In this stub every clip lasts one second unless the host sets another length, while
        /// Unity gives the real length of the sound.
        /// </summary>
        public float length { get; internal set; } = 1;
    }

    // Plays nothing; keeps which clip plays and until when, in unscaled time as sound runs.
    public class AudioSource : Behaviour
    {
        [NonSerialized] bool looping;
        [NonSerialized] double playingUntil;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;

        public bool isPlaying => isActiveAndEnabled && (looping || Time.unscaledTimeD < playingUntil);

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled)
                return;
            looping = loop;
            playingUntil = Time.unscaledTimeD + clip.length;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip != null && isActiveAndEnabled)
                playingUntil = Math.Max(playingUntil, Time.unscaledTimeD + clip.length);
        }

        public void Stop()
        {
            looping = false;
            playingUntil = 0;
        }
    }
}
