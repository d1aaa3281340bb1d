using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// Plays clips "Sounds/&lt;name&gt;" on one AudioSource per name, held by a hidden object that
    /// survives scene loads.
    /// </summary>
    public static class SoundManager
    {
        static GameObject holder = null;
        static Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

        /// <summary>
        /// With overlap a new copy sounds over one already playing; without it a clip that is still
        /// playing is left as it is, so Stop first to restart it.
        /// </summary>
        public static void Play(string name, bool loop = false, bool overlap = false)
        {
            AudioSource source = GetSource(name);
            AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
            if (clip == null)
            {
                return;
            }
            if (overlap && !loop)
            {
                source.PlayOneShot(clip);
                return;
            }
            if (source.isPlaying)
            {
                return;
            }
            source.clip = clip;
            source.loop = loop;
            source.Play();
        }

        public static void Stop(string name)
        {
            AudioSource source;
            if (holder != null && sources.TryGetValue(name, out source) && source != null)
            {
                source.Stop();
            }
        }

        public static bool IsPlaying(string name)
        {
            AudioSource source;
            return holder != null && sources.TryGetValue(name, out source) && source != null && source.isPlaying;
        }

        static AudioSource GetSource(string name)
        {
            if (holder == null)
            {
                holder = new GameObject("SoundManager");
                Object.DontDestroyOnLoad(holder);
                sources.Clear();
            }
            AudioSource source;
            if (!sources.TryGetValue(name, out source) || source == null)
            {
                source = holder.AddComponent<AudioSource>();
                sources[name] = source;
            }
            return source;
        }
    }
}
