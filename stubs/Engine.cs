// Stand-in for the Unity engine: the running scene, its frames, coroutines and scene loads, and the call that the host makes for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator routine;
            public int frame;
            public float until;
        }

        // The host lists its scenes here in build order, each with the builder that makes its objects.
        public static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        // While true, new objects are assets and prefabs: outside every scene.
        public static bool makingAssets;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static int current = -1;
        internal static int? pending;
        static int frameCount;
        static bool loading;
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static IEnumerable<T> Live<T>()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();
        }

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method;
        }

        internal static void Refresh(GameObject go)
        {
            if (!go.inScene || loading)
                return;
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
                behaviour.Wake();
            foreach (Transform child in go.transform.children.ToList())
                Refresh(child.gameObject);
        }

        // Runs one frame of dt seconds, in time scaled by Time.timeScale.
        public static void Frame(float dt)
        {
            if (pending != null)
                Load();
            frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            List<MonoBehaviour> behaviours = Live<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.live && !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.live))
                behaviour.Send("Update");

            foreach (Routine routine in routines.ToList())
                if (routines.Contains(routine) && routine.frame < frameCount && routine.until <= Time.time)
                    Step(routine);

            foreach (KeyValuePair<Object, float> destroy in destroys.Where(d => d.Value <= Time.time).ToList())
            {
                destroys.Remove(destroy);
                Object.Destroy(destroy.Key);
            }

            // Bodies here only move by their velocity, after Update, with no gravity, forces or
            // collisions. In Unity, physics steps before Update.
            foreach (Rigidbody body in Live<Rigidbody>().Where(b => !b.isKinematic))
                body.transform.position += body.velocity * Time.deltaTime;

            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.live && b.started))
                behaviour.Send("LateUpdate");
        }

        internal static void Run(MonoBehaviour owner, string name, IEnumerator routine)
        {
            Routine started = new Routine { owner = owner, name = name, routine = routine };
            routines.Add(started);
            Step(started);
        }

        static void Step(Routine routine)
        {
            try
            {
                if (!routine.routine.MoveNext())
                {
                    routines.Remove(routine);
                    return;
                }
            }
            catch (Exception e)
            {
                routines.Remove(routine);
                Debug.Log(e);
                return;
            }
            routine.frame = frameCount;
            routine.until = Time.time + (routine.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
        }

        // Every live object of the old scene is destroyed, the new one is built, then its objects wake.
        static void Load()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList())
                Object.Destroy(go);
            current = pending.Value;
            pending = null;
            loading = true;
            scenes[current].Value();
            loading = false;
            foreach (GameObject go in objects.ToList())
                Refresh(go);
        }

        // A live copy of an asset or object, children too, each component with its field values, placed at position.
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            foreach (Object o in map.Values)
                Remap(o, map);
            foreach (Transform transform in map.Values.OfType<Transform>())
                transform.position += position - original.transform.position;
            copy.transform.parentTransform = null;
            copy.transform.rotation = rotation;
            Refresh(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = (GameObject)original.Clone();
            map[original] = copy;
            copy.inScene = true;
            objects.Add(copy);
            copy.components = original.components.Select(c =>
            {
                Component component = (Component)c.Clone();
                component.gameObject = copy;
                map[c] = component;
                return component;
            }).ToList();
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, map);
            ((Transform)map[original.transform]).children = original.transform.children.Select(c => (Transform)map[c]).ToList();
            return copy;
        }

        static void Remap(Object o, Dictionary<Object, Object> map)
        {
            for (Type type = o.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(o);
                    if (value is Object reference && map.TryGetValue(reference, out Object copy))
                        field.SetValue(o, copy);
                    else if (value is Object[] array)
                    {
                        Object[] copies = (Object[])array.Clone();
                        for (int i = 0; i < copies.Length; i++)
                            if (copies[i] != null && map.TryGetValue(copies[i], out Object element))
                                copies[i] = element;
                        field.SetValue(o, copies);
                    }
                }
            }
        }

        // Back to a machine just started: no scene, no saved values.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                Object.Destroy(go);
            routines.Clear();
            destroys.Clear();
            pending = null;
            current = -1;
            PlayerPrefs.prefs.Clear();
            Time.time = 0f;
            Time.timeScale = 1f;
            QualitySettings.level = 2;
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            Application.quitting = false;
        }
    }

}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        // The load takes effect at the start of the next frame.
        public static void LoadScene(string sceneName)
        {
            int index = Engine.scenes.FindIndex(s => s.Key == sceneName);
            // An unknown name throws here, so Game.Run prints the message. Unity instead logs an
            // error and loads nothing.
            if (index < 0)
                throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
            LoadScene(index);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            // The index is not checked here, so a bad one only fails when the next frame loads it.
            // Unity reports it at once.
            Engine.pending = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.current < 0 ? "" : Engine.scenes[Engine.current].Key, buildIndex = Engine.current };
        }
    }

}

namespace UnityEngine
{
    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    public static class Time
    {
        /// <summary>
        /// These are plain settable fields here, while Unity's Time.deltaTime and Time.time are
        /// read-only.
        /// </summary>
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1f;
    }
}
