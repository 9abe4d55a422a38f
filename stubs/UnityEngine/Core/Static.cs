// Stand-in for the Unity engine (UnityEngine): Time, Application, SceneManager, Resources, Debug, enums and attributes.
using System;
using UnityStandIn;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }
    public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Spanish = 34, Unknown = 42 }

    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// This stub takes only one required type. Unity's attribute also has forms taking two or
        /// three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public static class Time
    {
        internal static bool inFixed;
        static float scale = 1f;
        public static float time => (float)(inFixed ? Engine.fixedTime : Engine.time);
        public static float deltaTime => inFixed ? fixedDeltaTime : Engine.deltaTime;
        /// <summary>
        /// This stub returns the plain deltaTime. Unity returns a smoothed value.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float unscaledTime => (float)Engine.unscaledTime;
        public static float unscaledDeltaTime => Engine.unscaledDelta;
        public static float realtimeSinceStartup => (float)Engine.unscaledTime;
        public static float fixedTime => (float)Engine.fixedTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static int frameCount => Engine.frame;
    }

    public static class Application
    {
        public static string loadedLevelName => Engine.scene;
        public static int loadedLevel => Engine.sceneIndex;
        public static string dataPath => Host.DataPath;
        public static string persistentDataPath => Host.PersistentDataPath;
        public static SystemLanguage systemLanguage => Host.SystemLanguage;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// This stub always returns false. Unity returns true when running inside the Editor.
        /// </summary>
        public static bool isEditor => false;
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestLoad(name);

        public static void Quit()
        {
            Host.QuitRequested = true;
            Host.Log?.Invoke("Application.Quit");
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.resources.TryGetValue(path, out var o) && o ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var list = new System.Collections.Generic.List<T>();
            // Only components are collected here, so asking for GameObject gives an empty array.
            // Unity also returns GameObjects, assets and other loaded objects.
            foreach (var g in Engine.objects)
                if (!g.destroyed)
                    foreach (var c in g.comps)
                        if (!c.destroyed && c is T ct) list.Add(ct);
            return list.ToArray();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log?.Invoke(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message) => Log("Error: " + message);
        /// <summary>
        /// The body is empty, so nothing is drawn. Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoad(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.scene };
    }
}
