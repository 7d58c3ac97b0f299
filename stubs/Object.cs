// Stand-in for the Unity engine: its objects, components and behaviours, written from what the game's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { DontRequireReceiver }

    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        // A destroyed object is false and == null, as in Unity.
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (!a && !b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return base.Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Gives the bare name; Unity appends the type in brackets.
            return name;
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }

        internal virtual void OnDestroyed()
        {
            destroyed = true;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // Without a delay the object is destroyed at once; Unity waits until the end of the
            // current frame.
            if (t > 0f)
                Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (obj)
                obj.OnDestroyed();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Live<T>().FirstOrDefault();
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Engine.Instantiate(original, position, rotation);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal bool active = true;
        internal bool inScene;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            inScene = !Engine.makingAssets;
            if (inScene)
                Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Refresh(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            // Inactive children are searched as well; Unity's overload without includeInactive
            // skips inactive objects.
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Message(methodName, null);
        }

        internal void Message(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Send(methodName, value);
        }

        public static GameObject Find(string name)
        {
            // Compares whole names only; Unity also takes a slash-separated path.
            return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        internal override void OnDestroyed()
        {
            if (destroyed)
                return;
            foreach (Transform child in transform.children.ToList())
                child.gameObject.OnDestroyed();
            destroyed = true;
            Engine.Refresh(this);
            foreach (Component component in components)
                component.destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, options);
        }

        internal override void OnDestroyed()
        {
            destroyed = true;
            if (this is MonoBehaviour behaviour)
                behaviour.Wake();
            gameObject.components.Remove(this);
        }
    }

    // Transform in world space: a child does not follow its parent.
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public Transform root => parent == null ? this : parent.root;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 localEulerAngles
        {
            // Returns the world angles, because transforms here ignore their parent; in Unity the
            // local angles are relative to the parent.
            get { return eulerAngles; }
            set { eulerAngles = value; }
        }

        public Transform Find(string name)
        {
            // Looks only at direct children with that exact name; Unity also follows a
            // slash-separated path.
            return children.FirstOrDefault(c => c.name == name);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(localScale, point);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                Engine.Refresh(gameObject);
            }
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        // Awake once the object is first active in a scene, OnEnable and OnDisable as the behaviour goes live and leaves.
        internal void Wake()
        {
            bool active = !destroyed && gameObject.inScene && gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (active && enabled && !live)
            {
                live = true;
                Send("OnEnable");
            }
            else if (!(active && enabled) && live)
            {
                live = false;
                StopAllCoroutines();
                Send("OnDisable");
            }
        }

        internal void Send(string methodName, object value = null)
        {
            MethodInfo method = Engine.Method(GetType(), methodName);
            if (method == null)
                return;
            try
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        public void StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = Engine.Method(GetType(), methodName);
            Engine.Run(this, methodName, (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(this, null, routine);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.routines.RemoveAll(r => r.owner == this);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // Runs as a coroutine, so StopAllCoroutines or disabling the behaviour ends it; in
            // Unity StopAllCoroutines leaves an InvokeRepeating running.
            StartCoroutine(Repeat(methodName, time, repeatRate));
        }

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Send(methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
