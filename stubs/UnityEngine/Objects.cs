// Stand-in for the Unity engine (not Unity itself): objects, components and the transform hierarchy,
// written from the calls the game's scripts make.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // False once destroyed, as a destroyed object compares to null in Unity; a component goes with its object.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed && !(o is Component c && c.gameObject.destroyed);

        public static void Destroy(Object obj)
        {
            // Only a GameObject is destroyed here; a component passed in stays, unlike Unity,
            // which removes it from its object.
            if (obj is GameObject go)
            {
                go.MarkDestroyed();
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.objects)
            {
                var found = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copies = new Dictionary<object, object>();
            // The original must be a GameObject here, because the cast throws for a component,
            // which Unity's Instantiate clones along with its object.
            var root = ((GameObject)(Object)original).Copy(null, copies);
            foreach (var script in copies.Values.OfType<MonoBehaviour>())
            {
                for (var type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(script);
                        if (value != null && copies.TryGetValue(value, out var copy))
                        {
                            field.SetValue(script, copy);
                        }
                    }
                }
            }
            root.transform.position = position;
            root.transform.rotation = rotation;
            return (T)(Object)root;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            transform.parent = parent;
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal void MarkDestroyed()
        {
            destroyed = true;
            transform.children.ForEach(child => child.gameObject.MarkDestroyed());
        }

        internal GameObject Copy(Transform parent, Dictionary<object, object> copies)
        {
            var copy = new GameObject(name, parent) { tag = tag, layer = layer, activeSelf = activeSelf };
            copies[this] = copy;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copies[transform] = copy.transform;
            foreach (var component in components.Where(c => !(c is Transform)))
            {
                var clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            transform.children.ForEach(child => child.gameObject.Copy(copy.transform, copies));
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        // Calls the named method on every enabled script of this object, as Unity's SendMessage does.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var script in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (script.enabled && !gameObject.destroyed)
                {
                    // Call skips a script that lacks the method without a word, whereas Unity's
                    // SendMessage by default logs an error when no script on the object has it.
                    script.Call(methodName, value);
                }
            }
        }

        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override Component Clone()
        {
            var clone = (MonoBehaviour)base.Clone();
            clone.started = false;
            return clone;
        }

        internal void Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // Unity logs a script's exception and goes on with the frame.
                Engine.Print(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + GetType().Name + "." + methodName + ")");
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        // Setting the parent keeps the local position.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // World position is the parent's position plus the local offset, ignoring the parents'
            // rotation and scale, which Unity applies.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
