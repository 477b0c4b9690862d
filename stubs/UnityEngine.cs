// A plain stand-in for the Unity engine (Unity is not rebuilt): only the members that the game's
// scripts call, plus Engine, with which the console player builds scenes, runs frames and makes contacts.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop: scene objects, scene loads, Invoke and coroutine waits, contacts. A script's
    /// exception is logged and the frame goes on, as in Unity.
    /// </summary>
    public static class Engine
    {
        class Wait
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float at, repeat = -1;
            public int frame;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static bool quit;
        static readonly List<Wait> waits = new List<Wait>();
        static readonly List<Object> doomed = new List<Object>();
        static int frame, sceneToLoad = -1;

        /// <summary>
        /// Runs one frame: Awake, Start, Update, due waits, then destroys and a scene load.
        /// Returns true when a scene was loaded at its end.
        /// </summary>
        public static bool Frame()
        {
            frame++;
            // Each frame is a fixed sixtieth of a second times timeScale, unlike Unity, whose
            // deltaTime follows the real frame time.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            var scripts = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var m in scripts.Where(m => !m.awoken))
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            foreach (var m in scripts.Where(m => m.enabled && !m.started))
            {
                m.started = true;
                Send(m, "Start");
            }
            foreach (var m in scripts.Where(m => m.enabled && m.gameObject.activeInHierarchy && m != null))
            {
                Send(m, "Update");
            }
            foreach (var w in waits.ToList().Where(w => w.frame != frame && Time.time >= w.at))
            {
                if (w.owner == null)
                {
                    waits.Remove(w);
                }
                else if (w.routine != null)
                {
                    Step(w);
                }
                else
                {
                    if (w.repeat < 0) waits.Remove(w);
                    w.at += w.repeat;
                    Send(w.owner, w.method);
                }
            }
            foreach (var o in doomed.ToList())
            {
                Remove(o);
            }
            doomed.Clear();
            if (sceneToLoad < 0) return false;
            foreach (var o in objects.ToList())
            {
                Remove(o);
            }
            waits.Clear();
            int index = sceneToLoad;
            sceneToLoad = -1;
            scenes[index]();
            return true;
        }

        /// <summary>
        /// a rides through the trigger b: both objects' scripts hear of it.
        /// </summary>
        public static void Trigger(GameObject a, GameObject b)
        {
            SendAll(a, "OnTriggerEnter", new Collider { gameObject = b });
            SendAll(b, "OnTriggerEnter", new Collider { gameObject = a });
        }

        /// <summary>
        /// a runs into the solid object b: both objects' scripts hear of it.
        /// </summary>
        public static void Collide(GameObject a, GameObject b)
        {
            SendAll(a, "OnCollisionEnter", new Collision { gameObject = b });
            SendAll(b, "OnCollisionEnter", new Collision { gameObject = a });
        }

        /// <summary>
        /// Takes a prefab and its children out of the scene; Instantiate brings in copies.
        /// </summary>
        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            prefab.transform.children.ForEach(c => Prefab(c.gameObject));
        }

        internal static void Load(int index)
        {
            sceneToLoad = index;
        }

        internal static void Destroy(Object obj)
        {
            doomed.Add(obj);
        }

        internal static void Start(MonoBehaviour owner, IEnumerator routine)
        {
            var w = new Wait { owner = owner, routine = routine };
            waits.Add(w);
            Step(w);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            waits.Add(new Wait { owner = owner, method = method, at = Time.time + time, repeat = repeat, frame = frame });
        }

        internal static bool Invoking(MonoBehaviour owner, string method)
        {
            return waits.Any(w => w.owner == owner && w.method == method);
        }

        static void Step(Wait w)
        {
            w.frame = frame;
            if (!w.routine.MoveNext())
            {
                waits.Remove(w);
                return;
            }
            w.at = Time.time + (w.routine.Current is WaitForSeconds s ? s.seconds : 0);
        }

        static void Remove(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                objects.Remove(go);
                go.components.ForEach(c => c.destroyed = true);
                go.transform.children.ToList().ForEach(c => Remove(c.gameObject));
                go.transform.parent = null;
            }
        }

        static void SendAll(GameObject to, string method, object argument)
        {
            foreach (var m in to.components.OfType<MonoBehaviour>().ToList())
            {
                Send(m, method, argument);
            }
        }

        static void Send(MonoBehaviour to, string method, params object[] arguments)
        {
            var found = to.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                found?.Invoke(to, found.GetParameters().Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Engine.Destroy(obj);
        }

        /// <summary>
        /// Copies a GameObject with its components and children into the scene.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here and the rotation is ignored. Unity, by
            // contrast, copies a component's whole object and applies the rotation.
            var copy = ((GameObject)(Object)original).Copy(original.name + "(Clone)", null);
            copy.transform.position = position;
            return (T)(Object)copy;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        }

        internal GameObject Copy(string copyName, Transform parent)
        {
            var copy = new GameObject(copyName) { tag = tag, active = active };
            copy.transform.parent = parent;
            copy.transform.position = transform.position;
            foreach (var c in components.Where(c => !(c is Transform)))
            {
                // Fields are copied shallowly, so a reference to an object inside the copied
                // hierarchy still points at the original. Unity instead points such references at
                // the copy.
                var component = (Component)c.Clone();
                component.gameObject = copy;
                if (component is MonoBehaviour m) m.awoken = m.started = false;
                copy.components.Add(component);
            }
            transform.children.ForEach(c => c.gameObject.Copy(c.gameObject.name, copy.transform));
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Start(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time, -1);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Invoke(this, methodName, time, repeatRate);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.Invoking(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// World position only: no rotation or scale is kept.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// This is always the world x axis, unlike Unity, where right turns with the object's
        /// rotation.
        /// </summary>
        public Vector3 right => new Vector3(1, 0, 0);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Translate(float x, float y, float z)
        {
            position += new Vector3(x, y, z);
        }

        public void DetachChildren()
        {
            children.ToList().ForEach(c => c.parent = null);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect
    {
        /// <summary>
        /// The values are dropped, unlike Unity's Rect, which keeps them; Sprite.Create ignores the
        /// rect as well.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
        }
    }

    public static class Time
    {
        public static float timeScale = 1, time, deltaTime;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Kept in a file in the working folder, so progress lasts from one start to the next.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out int value) ? value : defaultValue;

        /// <summary>
        /// Writes the file only on a change: BikeSelector.Update sets the same keys every frame.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            if (Prefs.TryGetValue(key, out int old) && old == value) return;
            Prefs[key] = value;
            File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(file);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity, angularVelocity;

        public void AddForce(Vector3 force)
        {
            // The force is added straight to velocity and nothing moves the body. In Unity, a
            // force accelerates the body by mass and time in the physics step.
            velocity += force;
        }

        public void AddTorque(Vector3 torque)
        {
            angularVelocity += torque;
        }
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Animator : Component
    {
        public string state;

        /// <summary>
        /// Only records the state name; nothing is animated, unlike Unity.
        /// </summary>
        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    /// <summary>
    /// A named blank placeholder.
    /// </summary>
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public int priority = 128;
        public float volume = 1;
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
            Console.WriteLine("sound " + clip.name);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public enum TextureFormat
    {
        DXT1
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture };
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    /// <summary>
    /// A real HTTP request through HttpClient (http_proxy is honoured), done before the constructor returns.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        byte[] bytes;
        public string text, error;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            try
            {
                var response = (form == null ? client.GetAsync(url) : client.PostAsync(url, new FormUrlEncodedContent(form.fields))).GetAwaiter().GetResult();
                bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                text = Encoding.UTF8.GetString(bytes);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (HttpRequestException e)
            {
                error = e.Message;
            }
        }

        /// <summary>
        /// Takes the PNG's own width and height.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            // Only the width and height from the PNG header are read, and no pixels are kept.
            // Unity instead decodes PNG or JPEG data into the texture.
            texture.width = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16));
            texture.height = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20));
        }

        public void Dispose()
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Load(sceneBuildIndex);
        }

        /// <summary>
        /// Loads the same way as LoadScene and returns nothing, unlike Unity, which returns an
        /// AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.Load(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;

        public void AddListener(Action call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    /// <summary>
    /// The player presses onClick only while the button is active and interactable.
    /// </summary>
    public class Button : Component
    {
        public bool interactable = true;
        public readonly UnityEvent onClick = new UnityEvent();
        public Image image => GetComponent<Image>();
    }
}
