// A plain stand-in for the Unity engine, which these machines lack: only the members the game's
// scripts call and the engine's part they rest on (objects and components, the frame loop,
// coroutines, 2D trigger contacts, held keys). Nothing is drawn. Engine is the host's handle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new();
        static Dictionary<IEnumerator, int> routines = new();
        static int frame;

        // A fresh scene, so that nothing of the last one runs on.
        public static void NewScene()
        {
            objects.Clear();
            routines.Clear();
            Input.held.Clear();
            Application.targetFrameRate = -1;
            SceneManager.loaded = null;
        }

        // One frame: Start once, Update, trigger contacts, then the coroutines due.
        public static void Frame()
        {
            var live = objects.Where(o => o.activeSelf).ToList();
            var behaviours = live.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            behaviours.ForEach(b => b.Call("Update"));
            foreach (var b in behaviours)
            {
                // Contacts reach every touching pair in this stub, with no Rigidbody2D or
                // isTrigger needed, unlike Unity.
                foreach (var other in live.Where(o => o != b.gameObject).Select(o => o.GetComponent<Collider2D>()))
                {
                    if (Touching(b.GetComponent<Collider2D>(), other))
                    {
                        b.Call("OnTriggerStay2D", other);
                    }
                }
            }
            foreach (var routine in routines.Where(r => r.Value <= frame).Select(r => r.Key).ToList())
            {
                Step(routine);
            }
            frame++;
        }

        // Runs a coroutine up to its next yield and sets the frame it wakes in.
        internal static void Step(IEnumerator routine)
        {
            if (!routine.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            var wait = routine.Current as WaitForSeconds;
            // Unity waits out real time; this stub counts frames at targetFrameRate, so a wait
            // depends on that value.
            routines[routine] = frame + (wait == null ? 1 : (int)Math.Ceiling(wait.seconds * Application.targetFrameRate));
        }

        static bool Touching(Collider2D a, Collider2D b) => a != null && b != null
            && Math.Abs(a.transform.position.x - b.transform.position.x) * 2 < a.size.x + b.size.x
            && Math.Abs(a.transform.position.y - b.transform.position.y) * 2 < a.size.y + b.size.y;
    }

    public class GameObject
    {
        /// <summary>
        /// Any tag may be set here. Unity throws when a tag is not defined.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new();

        public GameObject()
        {
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string value) => tag == value;
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // The scripts declare their messages private: the engine finds them by name.
        internal void Call(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }

        /// <summary>
        /// Returns nothing in this stub, while Unity's StartCoroutine returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    // A box centred on its object.
    public class Collider2D : Component
    {
        public Vector3 size = new Vector3(1, 1);
    }

    public struct Vector3
    {
        public float x, y;
        public Vector3(float x, float y) => (this.x, this.y) = (x, y);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
        public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public enum KeyCode { A, D }

    public static class Input
    {
        public static HashSet<KeyCode> held = new();  // set by the host each frame
        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string loaded;  // the scene last loaded; the scene itself is not written
        /// <summary>
        /// Only the name is recorded; Unity would replace the scene's objects.
        /// </summary>
        public static void LoadScene(string name) => loaded = name;
    }
}
