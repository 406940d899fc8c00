// Stand-in for the Unity engine: sprites and audio clips are blank placeholders with a size or a
// length; AudioSource, Camera and Canvas keep their state, and AudioSource writes what it plays to the log.

namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>The native size in pixels.</summary>
        public Vector2 size;

        public Sprite(string name, float width = 100f, float height = 100f)
        {
            this.name = name;
            size = new Vector2(width, height);
        }
    }

    public class AudioClip : Object
    {
        /// <summary>In seconds.</summary>
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        private float currentVolume = 1f;

        public AudioClip clip;
        /// <summary>The playback position in seconds.</summary>
        public float time;
        public bool mute;
        public bool isPlaying { get; private set; }

        public float volume
        {
            get => currentVolume;
            set => currentVolume = Mathf.Clamp01(value);
        }

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            Debug.Log($"AudioSource '{name}' plays '{clip.name}' from {time:0.##} s{(mute ? ", muted" : "")}");
        }

        /// <summary>Stops and rewinds to the start.</summary>
        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Debug.Log($"AudioSource '{name}' plays '{oneShot?.name}' once{(mute ? ", muted" : "")}");
        }

        /// <summary>The device's part of a frame: playback moves on and ends with the clip.</summary>
        internal void Advance(float deltaTime)
        {
            if (!isPlaying) return;
            time += deltaTime;
            if (time >= clip.length) Stop();
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main => System.Array.Find(FindObjectsOfType<Camera>(), c => c.enabled);
    }

    public class Canvas : Behaviour
    {
    }

    public class RectTransform
    {
        public Vector2 sizeDelta;
    }
}
