// Stand-in for the Unity engine: only the members that the game's scripts call, each doing its
// plain work, so the scripts run on .NET. Engine.cs runs the frames that the player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject Original)
            {
                return Instantiate(original, Original.transform.position, Original.transform.rotation);
            }
            return (T)original.Clone();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // A component passed here throws at this cast, unlike Unity, which copies the
            // component's object and returns the new component.
            GameObject Copy = Engine.Copy((GameObject)(Object)original, null);
            Copy.name = original.name + "(Clone)";
            Copy.transform.position = position;
            Copy.transform.rotation = rotation;
            if (Copy.activeSelf)
            {
                Engine.Switch(Copy, true);
            }
            return Copy as T;
        }

        /// <summary>
        /// At the end of the frame; in edit mode the object stays, as in the editor.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // A component passed here is ignored, unlike Unity, which removes it from its object.
            if (Application.isPlaying && obj is GameObject Doomed)
            {
                Engine.doomed.Add(Doomed);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            // A component passed here throws at this cast, unlike Unity, which destroys it.
            GameObject Doomed = (GameObject)obj;
            if (Doomed.activeInHierarchy)
            {
                Engine.Switch(Doomed, false);
            }
            Doomed.destroyed = true;
            (Doomed.transform.parent?.children ?? Engine.roots).Remove(Doomed.transform);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.roots.Add(transform);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active)
            {
                return;
            }
            bool Was = activeInHierarchy;
            active = value;
            if (Was != activeInHierarchy)
            {
                Engine.Switch(this, value);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T Added = new T { gameObject = this };
            components.Add(Added);
            if (Added is Behaviour Woken && activeInHierarchy && !destroyed)
            {
                Engine.Wake(Woken);
            }
            return Added;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.Live().Find(Found => Found.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live().FindAll(Found => Found.tag == tag).ToArray();
        }

        /// <summary>
        /// Calls the named method on each script of the object; this is how collisions arrive here.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour Script in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(Script, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool awoken;
        internal bool started;
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on != value)
                {
                    on = value;
                    if (awoken && gameObject.activeInHierarchy)
                    {
                        Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing, unlike Unity, which returns a Coroutine handle. As in Unity, the body
        /// runs to its first yield at once.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Routine Started = new Engine.Routine { owner = this, body = routine };
            Engine.routines.Add(Started);
            Engine.Advance(Started);
        }
    }

    /// <summary>
    /// Keeps the local position and rotation; the world ones follow the parents. Scale is not kept.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        /// <summary>
        /// A new parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 Position = position;
                Quaternion Rotation = rotation;
                (parentTransform?.children ?? Engine.roots).Remove(this);
                parentTransform = value;
                (value?.children ?? Engine.roots).Add(this);
                position = Position;
                rotation = Rotation;
            }
        }

        public Transform Find(string name)
        {
            // Matches a direct child's name only, unlike Unity, which also accepts a
            // slash-separated path to a deeper child.
            return children.Find(Child => Child.name == name);
        }

        public void Translate(float x, float y, float z)
        {
            position = position + rotation * new Vector3(x, y, z);
        }

        public void LookAt(Vector3 worldPosition)
        {
            if (Vector3.Distance(worldPosition, position) > 0)
            {
                rotation = Quaternion.LookRotation(worldPosition - position);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 D = a - b;
            return MathF.Sqrt(D.x * D.x + D.y * D.y + D.z * D.z);
        }

        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion Turned = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(Turned.x, Turned.y, Turned.z);
        }

        /// <summary>
        /// Turns the Z axis along forward, keeping the Y axis upright (no roll).
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            float Yaw = MathF.Atan2(forward.x, forward.z) / 2;
            float Pitch = -MathF.Atan2(forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) / 2;
            return new Quaternion(0, MathF.Sin(Yaw), 0, MathF.Cos(Yaw)) * new Quaternion(MathF.Sin(Pitch), 0, 0, MathF.Cos(Pitch));
        }
    }

    public static class Random
    {
        static readonly System.Random Generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => Generator.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    /// <summary>
    /// Kept in memory, written to PlayerPrefs.txt beside the build by Save() and Application.Quit(),
    /// read back at first use.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string SaveFile = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> saved;

        static Dictionary<string, int> Saved => saved ??= File.Exists(SaveFile)
            ? File.ReadAllLines(SaveFile).Select(Line => Line.Split('=')).ToDictionary(Pair => Pair[0], Pair => int.Parse(Pair[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Saved.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => Saved.TryGetValue(key, out int Value) ? Value : defaultValue;

        public static void SetInt(string key, int value) => Saved[key] = value;

        public static void Save() => File.WriteAllLines(SaveFile, Saved.Select(Pair => Pair.Key + "=" + Pair.Value));

        public static void DeleteAll() => Saved.Clear();
    }

    public static class Application
    {
        /// <summary>
        /// False stands for the editor with the game stopped (edit mode).
        /// </summary>
        public static bool isPlaying = true;
        public static string openedURL;

        public static void Quit()
        {
            // The program carries on after this call, unlike a built Unity player, which exits.
            PlayerPrefs.Save();
            Console.WriteLine("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("Application.OpenURL " + url);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Only materials: src/Resources/path.mat, copied beside the build.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            bool Found = systemTypeInstance == typeof(Material) && File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".mat"));
            return Found ? new Material { name = Path.GetFileName(path) } : null;
        }
    }

    public class Material : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class MeshRenderer : Component
    {
        public Material material;
        public bool enabled = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true once set, unlike Unity, where it turns false when the clip ends; no
        /// sound plays.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public struct LayerMask
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class ExecuteInEditMode : Attribute
    {
    }
}
