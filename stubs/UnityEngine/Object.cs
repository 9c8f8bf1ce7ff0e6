/*
 * Stand-in for the Unity engine (not Unity): objects, game objects, components and behaviours,
 * with Unity's lifecycle as the game's scripts rely on it (see Engine.cs for the frame).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal string objectName;
        internal bool destroyed;

        public string name { get { return GetName(); } }
        internal virtual string GetName() { return objectName; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>
        /// Each overload casts the original to GameObject, so passing a component fails with an
        /// invalid cast; Unity instead clones the component's whole object and returns the matching
        /// component on the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)(Object)Engine.Clone((GameObject)(Object)original, parent, null, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)Engine.Clone((GameObject)(Object)original, null, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)(Object)Engine.Clone((GameObject)(Object)original, parent, position, rotation);
        }

        // Carried out at the end of the frame (or once t seconds of scaled time have passed).
        public static void Destroy(Object obj, float t = 0f)
        {
            // Only a GameObject is queued; passing a component does nothing here, while Unity
            // removes that component from its object.
            if (obj is GameObject go && !go.destroyed) Engine.destroyQueue.Add((go, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.MoveToScene(Engine.dontDestroyScene);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData scene;
        Transform transformComponent;
        bool active = true;

        /// <summary>
        /// Any string can be stored in this field; in Unity, tag is a property that throws when the
        /// tag is not defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get { return transformComponent; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
        }

        // A new object goes into the scene being built, else the active scene.
        public GameObject(string name) : this(name, typeof(Transform)) { }
        public GameObject(string name, params Type[] componentTypes)
            : this(name, Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform), Engine.buildingScene ?? Engine.activeScene)
        {
            foreach (Type type in componentTypes)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        internal GameObject(string name, Type transformType, SceneData inScene)
        {
            objectName = name;
            transformComponent = (Transform)Attach(transformType);
            scene = inScene;
            if (scene != null) scene.roots.Add(this);
        }

        internal bool ActiveFlag { set { active = value; } }

        internal Component Attach(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        internal Component AddComponent(Type type)
        {
            Component component = Attach(type);
            if (Woken && activeInHierarchy && component is MonoBehaviour behaviour) Engine.Wake(behaviour);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T match) found.Add(match);
            return found.ToArray();
        }

        // Self first, then children depth-first; only active objects are searched.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        internal bool Woken { get { return scene != null && scene.woken; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!Woken || was == activeInHierarchy) return;
            if (value) Engine.BecameActive(this);
            else Engine.BecameInactive(this);
        }

        // Finds only active objects of loaded scenes.
        public static GameObject Find(string name)
        {
            // The name must match in full; Unity reads a name that contains slashes as a path
            // through the hierarchy, which this stub does not.
            foreach (GameObject go in Engine.AllObjects())
                if (go.objectName == name && go.activeInHierarchy) return go;
            return null;
        }

        // Calls the method on every MonoBehaviour of this object (animation events use it).
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour behaviour && !behaviour.destroyed)
                {
                    // A method that no behaviour has is passed over silently; Unity's SendMessage
                    // requires a receiver by default and logs an error when none is found.
                    MethodInfo method = Engine.FindMethod(behaviour.GetType(), methodName);
                    if (method != null) Engine.Call(behaviour, method);
                }
        }

        internal void MoveToScene(SceneData target)
        {
            if (transform.parentTransform == null)
            {
                if (scene != null) scene.roots.Remove(this);
                if (target != null) target.roots.Add(this);
            }
            scene = target;
            foreach (Transform child in transform.children) child.gameObject.MoveToScene(target);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } }
        internal override string GetName() { return owner.name; }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                EnabledChanged();
            }
        }
        internal virtual void EnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        // By name, private methods included; due on scaled time, and it fires while inactive too.
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Pending { behaviour = this, method = methodName, due = Time.time + time });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Pending { behaviour = this, routine = routine });
            return new Coroutine();
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine { }

    public class ScriptableObject : Object
    {
        // Runs the new instance's Awake, as Unity does.
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            T instance = new T();
            instance.objectName = typeof(T).Name;
            MethodInfo awake = Engine.FindMethod(typeof(T), "Awake");
            if (awake != null) awake.Invoke(instance, null);
            return instance;
        }
    }

    public class Transform : Component
    {
        [SerializeField] internal Vector3 localPositionValue;
        [SerializeField] internal Quaternion localRotationValue = Quaternion.identity;
        [SerializeField] internal Vector3 localScaleValue = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
        public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
        public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }
        public Vector3 localEulerAngles { set { localRotationValue = Quaternion.Euler(value.x, value.y, value.z); } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
            set { localPositionValue = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
            set { localRotationValue = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }
        public Vector3 up { get { return rotation * Vector3.up; } }

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform == value) return;
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                else if (gameObject.scene != null) gameObject.scene.roots.Remove(this.gameObject);
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                    gameObject.MoveToScene(value.gameObject.scene);
                }
                else if (gameObject.scene != null) gameObject.scene.roots.Add(gameObject);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }
        public void Rotate(float x, float y, float z) { localRotationValue = localRotationValue * Quaternion.Euler(x, y, z); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            Vector3 from = position;
            position = point + turn * (from - point);
            rotation = turn * rotation;
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, point);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 p = Quaternion.Inverse(localRotationValue) * (local - localPositionValue);
            return new Vector3(Divide(p.x, localScaleValue.x), Divide(p.y, localScaleValue.y), Divide(p.z, localScaleValue.z));
        }

        static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The header and tooltip texts are ignored; Unity keeps them in the attributes' public header
    /// and tooltip fields for the Inspector to show.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
