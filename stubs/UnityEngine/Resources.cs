// Stand-in for the Unity engine: Resources.Load from the game's Resources folder; missing art and prefabs become blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets by path under Engine.ResourcesDir. TextAsset: the real .json/.txt/.bytes file.
    /// GameObject or Component: a prefab, built from `path.json` (a prefab description) when it exists, else a
    /// blank placeholder; a description's Transform entry sets the child's own transform (e.g. localPosition).
    /// Anything else (Sprite, AudioClip...): a blank placeholder named after the path.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(string, Type), Object> blanks = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset)) return LoadText(path);
            // A request for type Object always takes the prefab path here, so Load(path,
            // typeof(Object)) never yields a text file or a sprite. Unity returns whatever asset
            // is stored at the path.
            if (type == typeof(GameObject) || type == typeof(Object)) return LoadPrefab(path);
            if (typeof(Component).IsAssignableFrom(type)) return LoadPrefab(path).GetComponent(type);
            // Unity returns null for a path with no asset. For these types this stub never does:
            // it hands out one cached blank object per path and type, named after the last path
            // segment.
            if (!blanks.TryGetValue((path, type), out Object blank))
            {
                blank = (Object)Activator.CreateInstance(type, true);
                blank.name = LastPart(path);
                blanks[(path, type)] = blank;
            }
            return blank;
        }

        static string LastPart(string path) => path.Substring(path.LastIndexOf('/') + 1);

        static string FileOf(string path, string ext)
        {
            if (Engine.ResourcesDir == null) return null;
            string file = Path.Combine(Engine.ResourcesDir, path + ext);
            return File.Exists(file) ? file : null;
        }

        static TextAsset LoadText(string path)
        {
            string file = FileOf(path, ".json") ?? FileOf(path, ".txt") ?? FileOf(path, ".bytes");
            if (file == null) return null;
            return new TextAsset(File.ReadAllBytes(file)) { name = LastPart(path) };
        }

        /// <summary>The cached prefab at the path: described by path.json, or blank. Either way flagged as a placeholder.</summary>
        static GameObject LoadPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab) && prefab) return prefab;
            Engine.assetDepth++;
            try
            {
                // Every prefab, whether or not a description file exists, is a fresh GameObject
                // with a RectTransform and the placeholder flag. So a GameObject request never
                // gives null here, unlike Unity, which returns null for a missing prefab and keeps
                // a plain Transform on non-UI prefabs.
                prefab = new GameObject(LastPart(path), typeof(RectTransform));
                prefab.placeholder = true;
            }
            finally
            {
                Engine.assetDepth--;
            }
            string file = FileOf(path, ".json");
            if (file != null) Describe(prefab, file);
            prefabs[path] = prefab;
            return prefab;
        }

        /// <summary>Builds the children and components a prefab description lists, then sets their fields.</summary>
        static void Describe(GameObject root, string file)
        {
            var fieldSets = new List<(Component comp, JsonElement fields)>();
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                foreach (JsonProperty entry in doc.RootElement.EnumerateObject())
                {
                    GameObject target = Resolve(root, entry.Name);
                    foreach (JsonElement desc in entry.Value.EnumerateArray())
                    {
                        string typeName = desc.GetProperty("type").GetString();
                        Type type = FindType(typeName);
                        if (type == null)
                        {
                            Debug.LogError("Prefab description " + file + ": no component type " + typeName);
                            continue;
                        }
                        Component comp = typeof(Transform).IsAssignableFrom(type) ? target.transform : target.AddComponent(type);
                        if (desc.TryGetProperty("fields", out JsonElement fields)) fieldSets.Add((comp, fields.Clone()));
                    }
                }
            }
            foreach (var set in fieldSets)
            {
                foreach (JsonProperty f in set.fields.EnumerateObject()) SetMember(set.comp, f.Name, f.Value, root);
            }
        }

        static GameObject Resolve(GameObject root, string childPath) => childPath.Length == 0 ? root : root.transform.Find(childPath).gameObject;

        /// <summary>A Component type by simple (or full) name: the booted assemblies first, then this load context.</summary>
        static Type FindType(string name)
        {
            IEnumerable<Assembly> scope = Engine.assemblies.Concat(AssemblyLoadContext.GetLoadContext(typeof(Engine).Assembly).Assemblies);
            foreach (Assembly a in scope)
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                Type found = types.FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
                if (found != null) return found;
            }
            return null;
        }

        static void SetMember(Component comp, string name, JsonElement value, GameObject root)
        {
            for (Type t = comp.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(name, flags);
                if (f != null)
                {
                    f.SetValue(comp, Convert(value, f.FieldType, root));
                    return;
                }
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(comp, Convert(value, p.PropertyType, root));
                    return;
                }
            }
            Debug.LogError("Prefab description: " + comp.GetType().Name + " has no field " + name);
        }

        /// <summary>A JSON value as the member's type; strings name child paths for GameObject/Component members.</summary>
        static object Convert(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(GameObject)) return Resolve(root, v.GetString());
            if (typeof(Component).IsAssignableFrom(type)) return Resolve(root, v.GetString()).GetComponent(type);
            if (type.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            }
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type == typeof(Vector3))
            {
                float[] xyz = v.EnumerateArray().Select(e => e.GetSingle()).ToArray();
                return new Vector3(xyz[0], xyz[1], xyz[2]);
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = v.EnumerateArray().Select(e => Convert(e, element, root)).ToArray();
                if (type.IsArray)
                {
                    Array arr = Array.CreateInstance(element, items.Length);
                    for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble();
            return System.Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
        }
    }
}
