// UnityEngine stand-in: a plain replacement for the Unity engine that CubeShooter's scripts were written for.
// Objects, components and the hierarchy; only what src/, example/ and tests/ call. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && (object)a == b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        // The scripts destroy whole objects; they go at the end of the frame, or after t s of game time.
        public static void Destroy(Object obj, float t = 0f)
        {
            // Only GameObjects can be destroyed here: a component passed in fails the cast, while
            // Unity removes just that component.
            if (t > 0f) Engine.StartRoutine(null, DestroyLater(obj, t));
            else Engine.doomed.Add((GameObject)obj);
        }

        static IEnumerator DestroyLater(Object obj, float t)
        {
            yield return new WaitForSeconds(t);
            Destroy(obj);
        }

        public static Object[] FindObjectsOfType(Type type) =>
            Engine.objects.SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();

        // Clones the whole hierarchy; references inside it point at the clones.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = Clone(source, null, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            var shift = position - source.transform.position;
            foreach (Transform t in clone.GetComponentsInChildren(typeof(Transform))) t.position += shift;
            clone.transform.rotation = rotation;
            clone.name = source.name + "(Clone)";
            return map[original];
        }

        static GameObject Clone(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.name) { tag = g.tag };
            map[g] = c;
            map[g.transform] = c.transform;
            c.transform.parent = parent;
            c.transform.position = g.transform.position;
            c.transform.rotation = g.transform.rotation;
            c.transform.localRotation = g.transform.localRotation;
            foreach (var comp in g.components)
                if (!(comp is Transform)) map[comp] = c.AddComponent(comp.GetType());
            foreach (var child in g.transform.children) Clone(child.gameObject, c.transform, map);
            return c;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(from);
                    f.SetValue(to, v is Object o && map.TryGetValue(o, out var m) ? m : v);
                }
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type).FirstOrDefault();
        public Component[] GetComponentsInChildren(Type type) => Tree().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        internal IEnumerable<GameObject> Tree() => transform.children.ToArray().SelectMany(t => t.gameObject.Tree()).Prepend(this);

        /// <summary>
        /// options is ignored, so a message that no script handles is dropped silently, while Unity
        /// logs an error under RequireReceiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (prefab || destroyed) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(b, methodName, value);
        }

        public void BroadcastMessage(string methodName, object value = null)
        {
            foreach (var g in Tree().ToArray()) g.SendMessage(methodName, value);
        }

        public void SendMessageUpwards(string methodName)
        {
            for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws for an
        /// undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
        public Collider collider => (Collider)GetComponent(typeof(Collider));
        public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
        public GUIText guiText => (GUIText)GetComponent(typeof(GUIText));
        public ParticleEmitter particleEmitter => (ParticleEmitter)GetComponent(typeof(ParticleEmitter));
        public Animation animation => (Animation)GetComponent(typeof(Animation));
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public Component GetComponentInChildren(Type type) => gameObject.GetComponentInChildren(type);
        public Component[] GetComponentsInChildren(Type type) => gameObject.GetComponentsInChildren(type);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);

        public void BroadcastMessage(string methodName, object value = null) => gameObject.BroadcastMessage(methodName, value);
        public void SendMessageUpwards(string methodName) => gameObject.SendMessageUpwards(methodName);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public void StartCoroutine_Auto(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public void Invoke(string methodName, float time) => Engine.StartRoutine(this, InvokeLater(methodName, time));

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName, null);
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// position and rotation are plain world-space fields, so moving or turning a parent leaves
        /// its children where they are. In Unity the children follow their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class ExecuteInEditMode : Attribute { }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The attribute records nothing, so adding a script never adds the required component the
        /// way Unity does.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}
