// Stand-in for the Unity host: the part that Unity's editor and player loop play for the scripts. It clears
// the scene, makes prefabs, sets serialized fields as a scene file would, runs frames and sends input and
// touches as Unity's input and physics would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        // Destroys every object, kept ones too, and starts over in the first of the scenes named in build order.
        public static void Reset(params string[] buildScenes)
        {
            GameObject.scene.ToList().ForEach(Object.Destroy);
            SceneManager.buildScenes = buildScenes.Length > 0 ? buildScenes : new[] { "Scene" };
            SceneManager.active = 0;
            Time.time = 0;
            Input.pressed.Clear();
            Input.axes.Clear();
            Application.quitRequested = false;
            RenderSettings.skybox = null;
        }

        // An asset outside the scene: it gets no frames and is not found; Instantiate puts a copy in the scene.
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            GameObject.scene.Remove(prefab);
            return prefab;
        }

        public static void Set(Object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        // Down for the next frame only.
        public static void Press(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        public static void Press(string button)
        {
            Input.pressed.Add(button);
        }

        // Held until set again.
        public static void SetAxis(string axis, float value)
        {
            Input.axes[axis] = value;
        }

        public static void Enter(GameObject trigger, GameObject other)
        {
            Touch("OnTriggerEnter", trigger, other);
        }

        public static void Stay(GameObject trigger, GameObject other)
        {
            Touch("OnTriggerStay", trigger, other);
        }

        // Each side's scripts get the other side's collider, while both objects and colliders are live.
        static void Touch(string message, GameObject a, GameObject b)
        {
            if (a == null || b == null || !a.activeSelf || !b.activeSelf)
            {
                return;
            }
            Collider colliderA = a.GetComponent<Collider>();
            Collider colliderB = b.GetComponent<Collider>();
            if (colliderA.enabled && colliderB.enabled)
            {
                a.SendMessage(message, colliderB);
                b.SendMessage(message, colliderA);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.deltaTime = FrameTime;
            foreach (Component component in Live().Where(c => !c.awoken))
            {
                component.awoken = true;
                component.Call("Awake");
            }
            foreach (Component component in Live().Where(c => !c.started))
            {
                component.started = true;
                component.Call("Start");
            }
            foreach (Component component in Live().Where(c => c.started))
            {
                component.Call("Update");
            }
            foreach (Rigidbody body in Live().OfType<Rigidbody>())
            {
                body.transform.position += body.velocity * FrameTime;
            }
            foreach (Component component in Live().Where(c => c.started))
            {
                component.Call("LateUpdate");
            }
            Time.time += FrameTime;
            Input.pressed.Clear();
        }

        // The components on active objects when the step begins, less those destroyed or deactivated since.
        static IEnumerable<Component> Live()
        {
            Component[] components = GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components).ToArray();
            return components.Where(c => !c.destroyed && c.gameObject.activeSelf);
        }
    }
}
