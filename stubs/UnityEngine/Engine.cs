// Stand-in for the Unity engine: the host's part that no Unity API shows. The example and the tests
// call it to run frames and to quit and restart the player.
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>One frame: advances Time, calls Start once before a component's first Update,
        /// then Update, then steps the coroutines of active objects and the playing AudioSources.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.deltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            var behaviours = Object.FindObjectsOfType<Behaviour>();
            foreach (var behaviour in behaviours.Where(b => b.isActiveAndEnabled && !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.isActiveAndEnabled && b.started))
                behaviour.Call("Update");
            foreach (var behaviour in behaviours.OfType<MonoBehaviour>())
                behaviour.StepCoroutines();
            foreach (var source in behaviours.OfType<AudioSource>())
                source.Advance(deltaTime);
        }

        /// <summary>Quits the player and starts it again: the scene is destroyed, PlayerPrefs that
        /// were not saved are lost (the saved ones are read back on first use), Time starts at 0.</summary>
        public static void Restart()
        {
            foreach (var go in GameObject.scene.Where(g => g.transform.parent == null).ToArray())
                Object.Destroy(go);
            PlayerPrefs.Forget();
            Time.deltaTime = 0;
            Time.unscaledTime = 0;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    /// <summary>The screen size is a setting of the stand-in.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every Debug message, as the engine hands it to listeners.</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>A setting of the stand-in: the folder that saved data goes to.</summary>
        public static string persistentDataPath { get; set; } = System.IO.Directory.GetCurrentDirectory();

        public static bool isPlaying => true;

        /// <summary>Writes PlayerPrefs to disk, as a normal quit does.</summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            Debug.Log("Application.Quit: the player quits.");
        }

        internal static void Log(string message, LogType type)
        {
            logMessageReceived?.Invoke(message, "", type);
        }
    }

    /// <summary>Writes to the console's error stream, so that a program's own output stays apart.</summary>
    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogWarning(object message, Object context) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);

        private static void Write(object message, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            System.Console.Error.WriteLine(type == LogType.Log ? text : $"{type}: {text}");
            Application.Log(text, type);
        }
    }
}
