// Stand-in for the Unity engine's media: Texture2D (its size read from the image bytes), Sprite,
// AudioSource, Animator, CanvasGroup and VideoPlayer. They keep state and draw or play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>A PNG, JPEG or GIF image; null when the bytes are none of them.</summary>
        internal static Texture2D FromBytes(byte[] b, string name)
        {
            if (b == null) return null;
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                return new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) { name = name };
            if (b.Length >= 10 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F')
                return new Texture2D(b[6] | b[7] << 8, b[8] | b[9] << 8) { name = name };
            if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                for (int i = 2; i + 9 < b.Length;)
                {
                    if (b[i] != 0xFF) { i++; continue; }
                    int marker = b[i + 1];
                    int len = b[i + 2] << 8 | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                        return new Texture2D(b[i + 7] << 8 | b[i + 8], b[i + 5] << 8 | b[i + 6]) { name = name };
                    i += 2 + len;
                }
            }
            return null;
        }

        static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored in this stub, unlike Unity, where they pick the part of
        /// the texture that the sprite shows and its origin.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class AudioSource : MonoBehaviour
    {
        public int playCount { get; private set; }
        /// <summary>
        /// This stub only counts calls and makes no sound, unlike Unity, where Play starts the
        /// assigned clip.
        /// </summary>
        public void Play() { playCount++; }
    }

    public class CanvasGroup : Component
    {
        public bool blocksRaycasts { get; set; } = true;
    }

    /// <summary>No clip runs, so no state is ever entered.</summary>
    public struct AnimatorStateInfo
    {
        public bool IsName(string name) { return false; }
    }

    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Keeps its parameters and the last state played; it runs no clips.</summary>
    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();
        public float speed { get; set; } = 1;
        public string state { get; private set; }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void Play(string stateName) { state = stateName; }
        /// <summary>
        /// This stub always gives an empty array, unlike Unity, which gives the behaviours attached
        /// to the controller's states, so their OnStateEnter and OnStateExit never run here.
        /// </summary>
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour { return new T[0]; }
    }
}

namespace UnityEngine.Video
{
    /// <summary>Plays a blank clip of clipLength seconds of game time and raises the player's events; a url to a
    /// file that is not there raises errorReceived instead, as Unity's player does.</summary>
    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;

        public bool isLooping { get; set; }
        public bool isPlaying { get; private set; }
        public bool isPrepared { get; private set; }
        public float clipLength = 3f;
        public string url { get; set; }
        /// <summary>
        /// Time cannot be set from outside in this stub, unlike Unity, where setting time seeks
        /// within the clip.
        /// </summary>
        public double time { get; private set; }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }

        void Update()
        {
            if (!isPlaying) return;
            if (!isPrepared)
            {
                if (!string.IsNullOrEmpty(url) && !System.IO.File.Exists(url))
                {
                    isPlaying = false;
                    errorReceived?.Invoke(this, "Cannot read file " + url);
                    return;
                }
                isPrepared = true;
                prepareCompleted?.Invoke(this);
                return;
            }
            time += Time.deltaTime;
            if (time < clipLength) return;
            time = 0;
            if (!isLooping) isPlaying = false;
            loopPointReached?.Invoke(this);
        }
    }
}
