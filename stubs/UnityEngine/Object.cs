// Stand-in for the Unity engine: the base of every engine object, with Unity's null rule, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of engine objects. A destroyed object compares equal to null.</summary>
    public class Object
    {
        static int nextId;
        int instanceId = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => instanceId;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>Destroys the object at the end of the frame (or after t seconds of game time).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj, t);
        }

        /// <summary>Keeps a root object (or a component's root object) alive across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        /// <summary>Deep copy of a GameObject hierarchy (or of a component's object), placed, then woken.</summary>
        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // This is a shallow copy, so arrays, lists and other reference fields stay shared
                // with the original. Unity's Instantiate copies such an object through
                // serialization, which gives the copy its own arrays and lists.
                Object copy = (Object)original.MemberwiseClone();
                copy.instanceId = ++nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone;
            Engine.assetDepth++;
            try
            {
                clone = CopyTree(src, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                }
            }
            finally
            {
                Engine.assetDepth--;
            }
            clone.name = src.name + "(Clone)";
            Transform ct = clone.transform, st = src.transform;
            if (parent != null)
            {
                ct.SetParent(parent, false);
            }
            else
            {
                ct.position = st.position;
                ct.rotation = st.rotation;
                Engine.AddRoot(clone);
            }
            Engine.Refresh(clone);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.activeSelfFlag = src.activeSelfFlag;
            go.placeholder = src.placeholder;
            go.tag = src.tag;
            map[src] = go;
            foreach (Component c in src.components)
            {
                if (c.destroyed) continue;
                if (c is Transform)
                {
                    map[c] = go.transform;
                    continue;
                }
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                if (!child.destroyed) CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        /// <summary>Copies public and [SerializeField] fields as Unity serializes them: references inside the copied tree are remapped, lists and arrays are new, other [Serializable] objects are shared.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object v = f.GetValue(from);
                    if (TryCopyValue(v, f.FieldType, map, out object copy)) f.SetValue(to, copy);
                }
            }
        }

        static bool TryCopyValue(object v, Type type, Dictionary<Object, Object> map, out object copy)
        {
            copy = v;
            if (v == null || type.IsValueType || v is string) return true;
            if (v is Object o)
            {
                if (map.TryGetValue(o, out Object m)) copy = m;
                return true;
            }
            // UnityEvent fields keep the value the new component was constructed with in CopyTree,
            // so persistent listeners set on the original do not reach the clone. Unity serializes
            // those listeners and copies them.
            if (v is Delegate || v is Events.UnityEventBase) return false;
            if (v is Array arr)
            {
                Array na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(Remap(arr.GetValue(i), map), i);
                copy = na;
                return true;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(vt);
                foreach (object e in (IList)v) nl.Add(Remap(e, map));
                copy = nl;
                return true;
            }
            // Unity serializes [Serializable] class instances inline, so its clone gets separate
            // copies. Here the clone and the original share the same instance, even when it sits
            // inside a copied list or array. Generic classes other than List, and classes without
            // [Serializable], are not copied at all.
            return !vt.IsGenericType && vt.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Remap(object e, Dictionary<Object, Object> map) => e is Object o && map.TryGetValue(o, out Object m) ? m : e;
    }
}
