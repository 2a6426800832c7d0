// Stand-in helper (not Unity API): placeholder prefabs, as DESIGN.md says. A prefab named N is a blank inactive-in-
// scene template GameObject N (with a RectTransform) carrying the MonoBehaviour whose class name is N, if one
// exists. Each serialized field of that script (public or [SerializeField], non-static, base classes too) whose type
// is GameObject or a Component gets a blank child named after the field carrying that type; the game's own scripts
// placed so are filled the same way, down to depth 3. Arrays and lists start empty.
//
// A view file Assets/Views/N.json adds what the placeholder can't, in this form (every key optional):
// {
//   "active": true,                       // activeSelf of this object
//   "components": ["TypeName", ...],      // more components on this object (class name or full name)
//   "children": [ { "name": "Child", <the same keys again> }, ... ],   // merged into a child of that name if
//                                         // there is one (e.g. a field's placeholder child), else added
//   "fields": {                           // fields of this object's components (the first component having
//                                         // one), else a public property (e.g. "text" of a Text)
//     "number": 3, "text": "abc", "data": { ...JsonUtility form... },
//     "nested": { "target": "Child", "n": 1 },   // a [Serializable] class value: its fields, the same way
//     "nestedList": [ { "target": "A" }, ... ],   // a list/array of [Serializable] class values, each the same way
//     "target": "Child/Grandchild",       // a GameObject/Component field: path below this object ("" = itself),
//                                         // or from the prefab's root when it starts with "/"; null leaves it empty
//     "slots": { "count": 4 },            // an array/list of GameObject/Component: 4 new children slots_0..slots_3
//     "others": ["A", "B/C"]              // an array/list of GameObject/Component: these paths
//   }
// }
// Children are applied before fields, so a path may name a child the view adds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabBuilder
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static readonly Assembly engine = typeof(Object).Assembly;

        internal static void Clear()
        {
            prefabs.Clear();
        }

        internal static GameObject Load(string name)
        {
            if (prefabs.TryGetValue(name, out GameObject prefab) && prefab)
            {
                return prefab;
            }
            prefab = Build(name);
            prefabs[name] = prefab;
            return prefab;
        }

        private static GameObject Build(string name)
        {
            var root = new GameObject(name, false, true);
            Type script = FindType(name, true);
            if (script != null)
            {
                root.AddComponent(script);
            }
            string view = Path.Combine(EngineLoop.AssetsRoot, "Views", name + ".json");
            if (File.Exists(view))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(view), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                {
                    ApplyView(root, doc.RootElement);
                }
            }
            else
            {
                FillAll(root, 0);
            }
            return root;
        }

        // A blank child for each null GameObject/Component field of one of the game's scripts, but those a view leaves empty.
        private static void FillPlaceholders(Component owner, int depth, ICollection<string> leftEmpty = null)
        {
            if (owner.GetType().Assembly == engine || depth >= 3)
            {
                return;
            }
            foreach (FieldInfo f in Cloner.SerializedFields(owner.GetType()))
            {
                Type ft = f.FieldType;
                bool isTarget = ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract;
                // The engine's own fields of a game script's base (a Toggle's group) stay empty, as Unity leaves them.
                if (!isTarget || f.DeclaringType.Assembly == engine || f.GetValue(owner) is Object existing && existing || leftEmpty != null && leftEmpty.Contains(f.Name))
                {
                    continue;
                }
                GameObject child = ChildNamed(owner.gameObject, f.Name) ?? NewChild(owner.gameObject, f.Name);
                f.SetValue(owner, Carrying(child, ft, depth + 1));
            }
        }

        private static void FillAll(GameObject g, int depth, ICollection<string> leftEmpty = null)
        {
            foreach (Component c in g.components.ToArray())
            {
                FillPlaceholders(c, depth, leftEmpty);
            }
        }

        private static GameObject NewChild(GameObject parent, string name)
        {
            var child = new GameObject(name, false, true);
            child.tf.parentT = parent.tf;
            parent.tf.children.Add(child.tf);
            return child;
        }

        private static GameObject ChildNamed(GameObject parent, string name)
        {
            foreach (Transform c in parent.tf.children)
            {
                if (c.go.name == name)
                {
                    return c.go;
                }
            }
            return null;
        }

        // The object itself for a GameObject type, else its component of that type (added if missing).
        private static Object Carrying(GameObject g, Type type, int depth)
        {
            if (type == typeof(GameObject))
            {
                return g;
            }
            Component c = g.GetComponentOfType(type);
            if (c == null && !type.IsAbstract && typeof(Component).IsAssignableFrom(type))
            {
                c = g.AddComponent(type);
                FillPlaceholders(c, depth);
            }
            return c;
        }

        // The view's keys on this object; then placeholders for the script fields still empty (an object the view names
        // counts as a prefab root for the depth of its placeholders).
        private static void ApplyView(GameObject g, JsonElement spec)
        {
            if (spec.TryGetProperty("active", out JsonElement active))
            {
                g.activeSelfFlag = active.GetBoolean();
            }
            if (spec.TryGetProperty("components", out JsonElement comps))
            {
                foreach (JsonElement n in comps.EnumerateArray())
                {
                    Type t = FindType(n.GetString(), false);
                    if (t == null)
                    {
                        Debug.LogError("View of " + g.name + ": no component type " + n.GetString());
                    }
                    else if (g.GetComponentOfType(t) == null)
                    {
                        g.AddComponent(t);
                    }
                }
            }
            if (spec.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement c in children.EnumerateArray())
                {
                    string n = c.GetProperty("name").GetString();
                    ApplyView(ChildNamed(g, n) ?? NewChild(g, n), c);
                }
            }
            var leftEmpty = new List<string>();
            if (spec.TryGetProperty("fields", out JsonElement fields))
            {
                foreach (JsonProperty p in fields.EnumerateObject())
                {
                    SetField(g, p.Name, p.Value);
                    if (p.Value.ValueKind == JsonValueKind.Null)
                    {
                        leftEmpty.Add(p.Name);
                    }
                }
            }
            FillAll(g, 0, leftEmpty);
        }

        private static void SetField(GameObject g, string fieldName, JsonElement value)
        {
            foreach (Component c in g.components)
            {
                for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                {
                    FieldInfo f = t.GetField(fieldName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (f != null)
                    {
                        f.SetValue(c, ViewValue(g, f, value, f.GetValue(c)));
                        return;
                    }
                }
            }
            foreach (Component c in g.components)
            {
                PropertyInfo prop = c.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public);
                if (prop != null && prop.CanWrite && JsonUtility.TryRead(value, prop.PropertyType, 0, out object read))
                {
                    prop.SetValue(c, read);
                    return;
                }
            }
            Debug.LogError("View of " + g.name + ": no field " + fieldName);
        }

        private static object ViewValue(GameObject g, FieldInfo f, JsonElement value, object current)
        {
            Type ft = f.FieldType;
            Type et = ft.IsArray ? ft.GetElementType() : Cloner.IsList(ft, out Type lt) ? lt : null;
            if (IsObjectType(ft))
            {
                return value.ValueKind == JsonValueKind.Null ? null : Carrying(PathTarget(g, value.GetString()), ft, 1);
            }
            if (et != null && IsObjectType(et))
            {
                var items = new List<Object>();
                if (value.ValueKind == JsonValueKind.Object)
                {
                    int count = value.GetProperty("count").GetInt32();
                    for (int i = 0; i < count; i++)
                    {
                        string n = f.Name + "_" + i;
                        items.Add(Carrying(ChildNamed(g, n) ?? NewChild(g, n), et, 1));
                    }
                }
                else
                {
                    foreach (JsonElement path in value.EnumerateArray())
                    {
                        items.Add(Carrying(PathTarget(g, path.GetString()), et, 1));
                    }
                }
                IList result = ft.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(ft);
                for (int i = 0; i < items.Count; i++)
                {
                    if (ft.IsArray)
                    {
                        result[i] = items[i];
                    }
                    else
                    {
                        result.Add(items[i]);
                    }
                }
                return result;
            }
            if (value.ValueKind == JsonValueKind.Object && Cloner.IsSerializableClass(ft))
            {
                return Nested(g, f, ft, value, current);
            }
            if (et != null && value.ValueKind == JsonValueKind.Array && Cloner.IsSerializableClass(et))
            {
                // A list of [Serializable] class values: each element the same way as one value.
                IList list = (IList)Activator.CreateInstance(ft.IsArray ? typeof(List<>).MakeGenericType(et) : ft);
                foreach (JsonElement item in value.EnumerateArray())
                {
                    list.Add(Nested(g, f, et, item, null));
                }
                if (!ft.IsArray)
                {
                    return list;
                }
                Array array = Array.CreateInstance(et, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (JsonUtility.TryRead(value, ft, 0, out object read))
            {
                return read;
            }
            Debug.LogError("View of " + g.name + ": field " + f.Name + " cannot take " + value.GetRawText());
            return current;
        }

        // A [Serializable] class value takes its fields one by one, so the references among them take paths.
        private static object Nested(GameObject g, FieldInfo f, Type ft, JsonElement value, object current)
        {
            object nested = current ?? Cloner.New(ft);
            foreach (JsonProperty p in value.EnumerateObject())
            {
                FieldInfo nf = ft.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (nf == null)
                {
                    Debug.LogError("View of " + g.name + ": no field " + f.Name + "." + p.Name);
                    continue;
                }
                nf.SetValue(nested, ViewValue(g, nf, p.Value, nf.GetValue(nested)));
            }
            return nested;
        }

        private static bool IsObjectType(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        private static GameObject PathTarget(GameObject g, string path)
        {
            if (string.IsNullOrEmpty(path) || path == ".")
            {
                return g;
            }
            if (path.StartsWith("/"))
            {
                Transform root = g.tf;
                while (root.parentT != null)
                {
                    root = root.parentT;
                }
                return PathTarget(root.go, path.Substring(1));
            }
            Transform t = g.tf.Find(path);
            if (t == null)
            {
                Debug.LogError("View of " + g.name + ": no child " + path);
                return NewChild(g, path);
            }
            return t.go;
        }

        // A component class by name (a MonoBehaviour only, when asked for the prefab's own script); the game's
        // classes before the engine's.
        private static bool referencesLoaded;

        // The game's scripts may sit in an assembly that nothing has touched yet: load every referenced one once.
        private static void LoadReferences()
        {
            if (referencesLoaded)
            {
                return;
            }
            referencesLoaded = true;
            var pending = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            var seen = new HashSet<string>();
            while (pending.Count > 0)
            {
                foreach (AssemblyName reference in pending.Dequeue().GetReferencedAssemblies())
                {
                    if (seen.Add(reference.FullName))
                    {
                        try
                        {
                            pending.Enqueue(Assembly.Load(reference));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        private static Type FindType(string name, bool scriptOnly)
        {
            string key = (scriptOnly ? "s:" : "c:") + name;
            if (types.TryGetValue(key, out Type found))
            {
                return found;
            }
            LoadReferences();
            Type engineMatch = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types;
                }
                foreach (Type t in all)
                {
                    if (t == null || t.IsAbstract || t.ContainsGenericParameters || (t.Name != name && t.FullName != name))
                    {
                        continue;
                    }
                    if (!typeof(Component).IsAssignableFrom(t) || (scriptOnly && !typeof(MonoBehaviour).IsAssignableFrom(t)))
                    {
                        continue;
                    }
                    if (a != engine)
                    {
                        found = t;
                        break;
                    }
                    engineMatch = engineMatch ?? t;
                }
                if (found != null)
                {
                    break;
                }
            }
            found = found ?? engineMatch;
            types[key] = found;
            return found;
        }
    }
}
