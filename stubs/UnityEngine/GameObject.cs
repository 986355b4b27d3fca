// Stand-in for the Unity engine: GameObject, a node of the scene graph holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A scene-graph node: a Transform plus components, with an active flag.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        /// <summary>Part of a prefab that is not in the repository: Find builds missing children, GetComponent adds missing components.</summary>
        internal bool placeholder;
        internal bool dontDestroy;
        internal bool sceneRoot;
        internal bool dying;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            t.go = this;
            this.components.Add(t);
            if (Engine.assetDepth == 0) Engine.AddRoot(this);
            foreach (Type type in components) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity rejects a tag that is not
        /// defined in its tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type r = req.m_Type0;
                // Only the first type of each RequireComponent is added here, while Unity's
                // attribute can name up to three types and adds every one that is missing.
                if (r != null && r != type && Find(r) == null) AddComponent(r);
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) MakeRectTransform();
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.UpdateState(mb);
            return c;
        }

        /// <summary>Replaces the plain Transform with a RectTransform holding the same place, as UI components need.</summary>
        void MakeRectTransform()
        {
            Transform old = transform;
            RectTransform rt = new RectTransform();
            rt.go = this;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.parentTransform = old.parentTransform;
            rt.children.AddRange(old.children);
            foreach (Transform ch in rt.children) ch.parentTransform = rt;
            if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rt;
            components[0] = rt;
            old.destroyed = true;
        }

        /// <summary>First live component of the type, without placeholder rules.</summary>
        internal Component Find(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        /// <summary>True when a placeholder may add a missing component of the type.</summary>
        internal bool CanAdd(Type type)
        {
            return placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters;
        }

        public Component GetComponent(Type type)
        {
            Component c = Find(type);
            if (c == null && CanAdd(type)) c = AddComponent(type);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            Component c = FindInChildren(type, includeInactive);
            // When nothing is found and this is a placeholder, the component comes from this
            // object itself or is added to it, never to a child; Unity returns null here.
            if (c == null && CanAdd(type)) c = Find(type) ?? AddComponent(type);
            return c;
        }

        Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = Find(type);
            if (c != null) return c;
            foreach (Transform ch in transform.children)
            {
                c = ch.gameObject.FindInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(GetComponents<T>());
            foreach (Transform ch in transform.children) ch.gameObject.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy && t.gameObject.Find(typeof(T)) is T found) return found;
            }
            return default(T);
        }

        /// <summary>An active loaded object with exactly this name (or this path from a root when it has '/').</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.Roots)
            {
                if (!root.activeSelf) continue;
                if (name.Contains("/"))
                {
                    string path = name.TrimStart('/');
                    int cut = path.IndexOf('/');
                    if (root.name != path.Substring(0, cut)) continue;
                    Transform t = root.transform.FindExact(path.Substring(cut + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    continue;
                }
                GameObject found = FindActive(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindActive(GameObject go, string name)
        {
            if (!go.activeSelf) return null;
            if (go.name == name) return go;
            foreach (Transform ch in go.transform.children)
            {
                GameObject found = FindActive(ch.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }
    }
}
