// Stand-in for UnityEngine's assets and the components that show or play them: Sprite, SpriteRenderer,
// TextAsset, AudioClip, AudioSource (no sound device: each clip that starts is listed in
// AudioSource.started for the host to show), Animator (its parameters are kept for the host to show)
// and WWW (a real HTTP GET).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public static readonly List<string> started = new List<string>();
        public AudioClip clip;
        public bool loop;
        public float spatialBlend;

        public void Play() => started.Add(clip.name + (loop ? " (loop)" : ""));
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) => started.Add(clip.name);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => started.Add(clip.name);
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;

        public WWW(string url) { request = http.GetStringAsync(url); }

        public bool isDone => request.IsCompleted;

        /// <summary>The body, or "" while loading and on any failure.</summary>
        public string text => request.IsCompletedSuccessfully ? request.Result : "";
    }
}
