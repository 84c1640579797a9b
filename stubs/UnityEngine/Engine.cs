// Stand-in for the Unity engine: the frame loop, time, input, scenes and resources.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class Engine {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour behaviour, string methodName, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static HashSet<GameObject> destroyed = new HashSet<GameObject>();
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static string pendingScene;

        public static void Frame(float deltaTime) {
            Time.deltaTime = deltaTime;
            Input.NextFrame();
            List<Component> components = objects.SelectMany(go => go.components).ToList();
            List<MonoBehaviour> behaviours = components.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.bStarted)) {
                behaviour.bStarted = true;
                behaviour.Send("Start");
            }
            foreach (Component component in components) {
                component.Tick(deltaTime);
            }
            foreach (MonoBehaviour behaviour in behaviours) {
                behaviour.Send("Update");
            }
            Time.now += deltaTime;
            foreach (var invoke in invokes.Where(i => i.due <= Time.now + 1e-4).ToList()) {
                invokes.Remove(invoke);
                if (!invoke.behaviour.gameObject.bDestroyed) {
                    invoke.behaviour.Send(invoke.methodName);
                }
            }
            Physics();
            foreach (GameObject go in objects) {
                go.bDestroyed = IsDestroyed(go);
            }
            objects.RemoveAll(go => go.bDestroyed);
            destroyed.Clear();
            if (pendingScene != null) {
                string scene = pendingScene;
                pendingScene = null;
                SceneManager.LoadScene(scene);
            }
        }

        static bool IsDestroyed(GameObject go) {
            Transform parent = go.transform.parent;
            return destroyed.Contains(go) || parent != null && IsDestroyed(parent.gameObject);
        }

        static void Physics() {
            List<Collider2D> colliders = objects.SelectMany(go => go.components).OfType<Collider2D>().ToList();
            HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in colliders) {
                foreach (Collider2D b in colliders) {
                    // Colliders never block or push each other here. Any overlap where one side
                    // has a Rigidbody2D sends OnTriggerEnter2D to every script on each side, as if
                    // all colliders were triggers, whereas Unity needs isTrigger for that message.
                    if (a != b && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && a.Overlaps(b)) {
                        overlapping.Add((a, b));
                        if (!touching.Contains((a, b))) {
                            foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>()) {
                                behaviour.Send("OnTriggerEnter2D", b);
                            }
                        }
                    }
                }
            }
            touching = overlapping;
        }
    }

    public static class Time {
        public static float deltaTime;
        internal static double now;
    }

    public enum KeyCode {
        Joystick1Button4, Joystick1Button5, Joystick1Button7,
        Joystick2Button4, Joystick2Button5, Joystick2Button7,
        Joystick3Button4, Joystick3Button5, Joystick3Button7,
        Joystick4Button4, Joystick4Button5, Joystick4Button7
    }

    public static class Input {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) {
            return down.Contains(key);
        }

        public static float GetAxis(string axisName) {
            // An axis that was never set reads as 0 here, whereas Unity throws an
            // ArgumentException for an axis that is not set up.
            return axes.GetValueOrDefault(axisName);
        }

        public static void Press(KeyCode key) {
            pressed.Add(key);
        }

        public static void SetAxis(string axisName, float value) {
            axes[axisName] = value;
        }

        public static void ResetInputAxes() {
            axes.Clear();
            pressed.Clear();
        }

        internal static void NextFrame() {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }
    }

    public static class Application {
        public static void LoadLevel(string name) {
            Engine.pendingScene = name;
        }
    }

    public static class Resources {
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path) {
            // A missing path throws KeyNotFoundException here, whereas Unity's Resources.Load
            // returns null.
            return prefabs[path];
        }

        public static void Add(string path, GameObject prefab) {
            Engine.objects.Remove(prefab);
            prefabs[path] = prefab;
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string activeScene;

        public static void AddScene(string name, Action build) {
            scenes[name] = build;
        }

        /// <summary>
        /// Loads at once, within the call, whereas Unity's LoadScene completes in the next frame.
        /// </summary>
        public static void LoadScene(string name) {
            foreach (GameObject go in Engine.objects) {
                go.bDestroyed = true;
            }
            Engine.objects.Clear();
            Engine.touching.Clear();
            activeScene = name;
            scenes[name]();
        }
    }
}
