// Stand-in for the Unity engine's API: objects, components and transforms, as far as src/ calls them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool alive => !destroyed;

        /// <summary>
        /// Takes only GameObjects, as DontDestroyOnLoad below does, so a component passed in fails
        /// the cast. Unity's Destroy removes just that component, and its DontDestroyOnLoad keeps
        /// the component's object.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).marked = true;

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>
        /// Copies the original's object with its tag, components and field values into the scene.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject from = (original as Component)?.gameObject ?? original as GameObject;
            GameObject copy = new GameObject(from.name + "(Clone)", false) { tag = from.tag };
            copy.components = from.components.Select(c => c.Clone(copy)).ToList();
            copy.transform = (Transform)copy.components[0];
            // The rotation argument is ignored, the copy keeps the original's euler angles, and
            // children are not copied, whereas Unity applies the rotation and copies the
            // hierarchy.
            copy.transform.parent = null;
            copy.transform.position = position;
            copy.Enter();
            return original is GameObject ? copy as T : copy.components[from.components.IndexOf(original as Component)] as T;
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null && !b.alive) || (b is null && !a.alive);
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool kept;
        internal bool marked;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && Engine.objects.Contains(this))
            {
                behaviour.Wake();
            }
            return component;
        }

        internal void Enter()
        {
            Engine.objects.Add(this);
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
            {
                behaviour.Wake();
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;
    }

    public class Component : Object
    {
        public GameObject gameObject;

        internal override bool alive => gameObject.alive;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone(GameObject to)
        {
            // MemberwiseClone shares reference fields such as Animator.triggers or
            // AudioSource.oneShots between the copy and the original, and it copies the started
            // flag, whereas in Unity each copy gets its own values and runs Start.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = to;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal void Wake()
        {
            Send("Awake");
            Send("OnEnable");
        }

        /// <summary>
        /// Calls a message such as Update by name, private or public, as the engine does.
        /// </summary>
        internal void Send(string message, params object[] args)
        {
            for (System.Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                {
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// A child's position follows its parent's position; the parent's rotation and scale do not
    /// carry over.
    /// </summary>
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;
        Vector3 localPosition;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// Moves in local space: the translation turns with the object's z rotation, not its scale.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            float angle = eulerAngles.z * System.MathF.PI / 180;
            float cos = System.MathF.Cos(angle), sin = System.MathF.Sin(angle);
            position += new Vector3(translation.x * cos - translation.y * sin, translation.x * sin + translation.y * cos, translation.z);
        }

        public void Rotate(Vector3 eulers) => eulerAngles = new Vector3((eulerAngles.x + eulers.x) % 360, (eulerAngles.y + eulers.y) % 360, (eulerAngles.z + eulers.z) % 360);
    }
}
