// Stand-in for the Unity engine, which can't run here: only the members that the game's scripts,
// the example and the tests call. The player loop and the scenes are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Q = System.Numerics.Quaternion;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>
        /// Unity delays destruction until after the current frame's updates; this stub marks the
        /// object destroyed and detaches it, its components and its children immediately.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component c) c.gameObject.components.Remove(c);
            if (obj is not GameObject g) return;
            foreach (var child in g.transform.children.ToArray()) Destroy(child.gameObject);
            foreach (var part in g.components) part.destroyed = true;
            g.transform.parent = null;
            Engine.objects.Remove(g);
        }

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Unity calls Awake and OnEnable when a component is added to an active object; this stub
        /// calls neither, and Engine.Run calls only Start and Update.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();
        public void SetActive(bool value) => active = value;
        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SendMessage(string methodName, object value = null)
        {
            if (!Receive(methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value = null)
        {
            bool received = false;
            for (var t = transform; t != null; t = t.parent) received |= t.gameObject.Receive(methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // A method that returns IEnumerator is started as a coroutine, as the engine does.
        bool Receive(string methodName, object value)
        {
            bool received = false;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
                if (behaviour.Find(methodName, value == null ? 0 : 1) is MethodInfo method)
                {
                    received = true;
                    if (behaviour.Call(method, value == null ? null : new[] { value }) is IEnumerator routine) behaviour.StartCoroutine(routine);
                }
            return received;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// Unity throws for a tag that is not defined; this stub simply finds no object for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name => gameObject.name;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(Find(methodName, 0), null));
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.clock + time));
        public static void print(object message) => Debug.Log(message);

        internal MethodInfo Find(string methodName, int parameters) =>
            GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == parameters);

        internal object Call(MethodInfo method, object[] args) => method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Setting it keeps the local values.
        public Transform parent
        {
            get => parentTransform;
            // Unity's parent setter keeps the world position by changing the local values; this
            // stub leaves the local values as they are, so the world position moves with the new
            // parent.
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Transform GetChild(int index) => children[index];
        public int childCount => children.Count;

        internal Q rotation => parent == null ? ToQ(localEulerAngles) : Q.Concatenate(ToQ(localEulerAngles), parent.rotation);
        internal Vector3 lossyScale => parent == null ? localScale : Scale(parent.lossyScale, localScale);
        public Vector3 eulerAngles => parent == null ? localEulerAngles : ToEuler(rotation);
        public Vector3 position => parent == null ? localPosition : parent.position + parent.TransformDirection(Scale(parent.lossyScale, localPosition));

        public Vector3 TransformDirection(Vector3 direction)
        {
            var v = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(direction.x, direction.y, direction.z), rotation);
            return new Vector3(v.X, v.Y, v.Z);
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float degrees = 180 / MathF.PI;
            Q world = ToQ(new Vector3(MathF.Atan2(-d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * degrees, MathF.Atan2(d.x, d.z) * degrees, 0));
            localEulerAngles = ToEuler(parent == null ? world : Q.Concatenate(world, Q.Inverse(parent.rotation)));
        }

        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        // Euler angles in degrees, applied in the engine's order: z, then x, then y.
        static Q ToQ(Vector3 e) => Q.CreateFromYawPitchRoll(e.y * MathF.PI / 180, e.x * MathF.PI / 180, e.z * MathF.PI / 180);

        static Vector3 ToEuler(Q q)
        {
            float x = MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
            float y = MathF.Atan2(2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y));
            float z = MathF.Atan2(2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z));
            Func<float, float> degrees = a => (a * 180 / MathF.PI + 360) % 360;
            return new Vector3(degrees(x), degrees(y), degrees(z));
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        internal float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public static Color red => new Color();
    }

    public struct Ray { }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // The nearest enabled collider of an active object whose box (its world position and scale)
        // the ray enters within maxDistance; a box that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float length = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            foreach (var collider in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToArray())
            {
                Vector3 centre = collider.transform.position, size = collider.transform.lossyScale;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float d = direction[axis] / length, low = centre[axis] - Math.Abs(size[axis]) / 2, high = centre[axis] + Math.Abs(size[axis]) / 2;
                    if (d == 0) { if (origin[axis] < low || origin[axis] > high) far = float.NegativeInfinity; continue; }
                    float t1 = (low - origin[axis]) / d, t2 = (high - origin[axis]) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near >= 0 && near <= far && near <= maxDistance) { maxDistance = near; hitInfo.collider = collider; }
            }
            return hitInfo.collider != null;
        }
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }
    public class MeshCollider : Collider { }

    // Made by the example or a test as the engine's physics would make it.
    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; }
        public Transform transform => collider.transform;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
    }

    public class Camera : Behaviour { }

    // No sound device here: there is nothing to play.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioClip : Object { }
    public class Material : Object { }
    public class Sprite : Object { }
    public class RectTransform : Component { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Animation : Behaviour
    {
        string playing;
        public void Play(string animation) => playing = animation;
        public void CrossFade(string animation) => playing = animation;
        /// <summary>
        /// Unity reports a clip as playing only until it ends or is stopped; this stub keeps the
        /// last name given to Play or CrossFade, so IsPlaying stays true for it.
        /// </summary>
        public bool IsPlaying(string animation) => playing == animation;
    }

    public class Renderer : Behaviour
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public static class Mathf
    {
        public static float Floor(float f) => MathF.Floor(f);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        // No renderer here: nothing is drawn.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    // No device here: nothing vibrates.
    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal string scene;
        public float progress;
        public bool isDone;
    }

    public static class Application
    {
        public static int loadedLevel;
        public static string loadedLevelName;

        public static void LoadLevel(int index) => Engine.Load(index);
        public static void LoadLevel(string name) => Engine.Load(Engine.scenes.First(s => s.Value.name == name).Key);

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var operation = new AsyncOperation { scene = name };
            Engine.operations.Add(operation);
            return operation;
        }
    }
}
