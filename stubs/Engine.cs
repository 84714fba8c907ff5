// Stand-in for the Unity engine's API: the frame loop, time, keys and scenes. Engine is the engine's
// side, which the example and the tests drive; the rest is the API that src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static Scene active;
        internal static int? pending;

        /// <summary>
        /// The objects of the loaded scenes, those kept by DontDestroyOnLoad included.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// Starts a fresh world: no objects, no scenes, no keys held.
        /// </summary>
        public static void NewWorld()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            scenes.Clear();
            active = default;
            pending = null;
            SceneManager.Clear();
            Physics2D.touching.Clear();
            Input.Hold();
        }

        /// <summary>
        /// Registers a scene in build-index order, with the code that creates its objects.
        /// </summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>
        /// A prefab: an object kept out of the scene, to be cloned by Instantiate.
        /// </summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        internal static List<T> Live<T>() => objects.Where(o => !o.marked).SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>
        /// Runs one frame with these keys held: Start, physics, Update, LateUpdate, then the
        /// destroys and the scene load asked for during the frame.
        /// </summary>
        public static void Frame(params KeyCode[] held)
        {
            Input.Hold(held);
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.enabled && !b.started && !b.gameObject.marked))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            Physics2D.Step();
            foreach (string message in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.enabled && b.started && !b.gameObject.marked))
                {
                    behaviour.Send(message);
                }
            }
            foreach (AudioSource source in Live<AudioSource>().Where(s => s.isPlaying))
            {
                source.time += Time.deltaTime;
            }
            objects.Where(o => o.marked).ToList().ForEach(Remove);
            if (pending is int buildIndex)
            {
                pending = null;
                objects.Where(o => !o.kept).ToList().ForEach(Remove);
                active = new Scene { name = scenes[buildIndex].name, buildIndex = buildIndex };
                scenes[buildIndex].build();
                SceneManager.Loaded(active);
            }
        }

        static void Remove(GameObject gameObject)
        {
            if (gameObject.destroyed)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled))
            {
                behaviour.Send("OnDisable");
            }
            objects.Remove(gameObject);
            objects.Where(o => o.transform.parent == gameObject.transform).ToList().ForEach(Remove);
            gameObject.destroyed = true;
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode
    {
        A,
        D,
        R,
        W,
        LeftArrow,
        RightArrow
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

        internal static void Hold(params KeyCode[] keys)
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);

        /// <summary>
        /// "Horizontal": -1 from A or the left arrow, 1 from D or the right arrow.
        /// </summary>
        public static float GetAxisRaw(string axisName) => (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void Clear() => sceneLoaded = null;
        internal static void Loaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
        public static void LoadScene(string sceneName) => Engine.pending = Engine.scenes.FindIndex(s => s.name == sceneName);
        public static Scene GetActiveScene() => Engine.active;
    }
}
