// A plain stand-in for Unity's engine, UI and TextMeshPro, not Unity: the members that src/ and
// example/ call, and Engine.RunFrame, the frame loop that a host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, W, S, Q, A, Space }

    public struct Vector3(float x, float y, float z)
    {
        public float x = x, y = y, z = z;

        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    // The scripts turn about z alone, so only that angle is kept, in radians.
    public struct Quaternion
    {
        internal float angle;

        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { angle = z * MathF.PI / 180 };
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Random
    {
        static System.Random random = new();

        /// <summary>
        /// This stub never returns max, since NextDouble stays below 1, while Unity's float Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new(), before = new();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
    }

    public class GameObject
    {
        public string name;
        public string tag;
        public Transform transform;
        internal List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// No Awake is sent here, while Unity calls Awake as soon as a component is added; Start is
        /// only queued for the next RunFrame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.starting.Add(component);
            return component;
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Unity's messages reach private methods by name.
        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy keeps the original's name here, while Unity appends "(Clone)" to it.
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.localScale = original.transform.localScale;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // The other components come along with their field values.
            foreach (var component in original.components.Skip(1))
            {
                copy.Add((Component)component.MemberwiseClone());
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 right => new Vector3(MathF.Cos(rotation.angle), MathF.Sin(rotation.angle), 0);
    }

    public class Rigidbody2D : Component
    {
        public Vector3 velocity;
        public bool simulated = true;
    }

    public class BoxCollider2D : Component
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class WaitForSeconds(float seconds)
    {
        internal float seconds = seconds;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Every yield must be a WaitForSeconds here, or the cast in Resume throws; Unity also
        /// accepts null and other yield instructions, and its StartCoroutine returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Send(methodName);
        }
    }

    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new();
        public static List<GameObject> objects = new();
        internal static List<Component> starting = new();
        internal static string active, loading;
        static List<(IEnumerator routine, double due)> waits = new();
        static double time;

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                waits.Add((routine, time + ((WaitForSeconds)routine.Current).seconds));
            }
        }

        // A frame: a pending scene load, Start, physics, Update, then the coroutines that are due.
        public static void RunFrame(float deltaTime, params KeyCode[] keys)
        {
            if (loading != null)
            {
                objects.Clear();
                starting.Clear();
                waits.Clear();
                active = loading;
                loading = null;
                scenes[active]();
            }
            Input.before = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            Time.deltaTime = deltaTime;
            time += deltaTime;

            foreach (var component in starting.ToList())
            {
                starting.Remove(component);
                component.Send("Start");
            }

            foreach (var body in objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null && b.simulated).ToList())
            {
                // Gravity is a fixed 9.81 applied in the frame loop, and a hit stops the body and
                // turns off simulated, which Unity's physics does not do.
                body.velocity.y -= 9.81f * deltaTime;
                var position = body.transform.position += body.velocity * deltaTime;
                var hit = objects.FirstOrDefault(o => o.GetComponent<BoxCollider2D>() != null
                    && Math.Abs(position.x - o.transform.position.x) <= o.transform.localScale.x / 2
                    && Math.Abs(position.y - o.transform.position.y) <= o.transform.localScale.y / 2);
                if (hit != null)
                {
                    body.velocity = default;
                    body.simulated = false;
                    foreach (var component in body.gameObject.components.ToList())
                    {
                        component.Send("OnCollisionEnter2D", new Collision2D { gameObject = hit });
                    }
                }
            }

            foreach (var component in objects.SelectMany(o => o.components).Except(starting).ToList())
            {
                component.Send("Update");
            }

            foreach (var wait in waits.ToList())
            {
                if (wait.due <= time)
                {
                    waits.Remove(wait);
                    Resume(wait.routine);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.loading = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.active };
    }
}

namespace UnityEngine.UI
{
    public class Slider
    {
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI
    {
        public string text;
    }
}
