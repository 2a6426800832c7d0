// Stand-in for UnityEngine.JsonUtility with Unity's rules: the serialized fields (public or [SerializeField],
// non-static) of the object, base classes first; nested [Serializable] classes and structs, arrays, List<T>,
// enums as numbers; no properties or dictionaries; ISerializationCallbackReceiver is called.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonDocumentOptions options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        /// <summary>
        /// Unity also offers ToJson(obj, prettyPrint) for indented output, FromJson(json, Type),
        /// and a public FromJsonOverwrite; this stub has only the compact ToJson, the generic
        /// FromJson, and an internal Overwrite.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            var sb = new StringBuilder();
            WriteObject(sb, obj, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default;
            }
            Type type = typeof(T);
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            object target = Cloner.New(type);
            Overwrite(json, target);
            return (T)target;
        }

        // Unity's FromJsonOverwrite: fields present in the JSON are replaced, the rest kept.
        internal static void Overwrite(string json, object target)
        {
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                ReadInto(doc.RootElement, target, 0);
            }
        }

        private static void WriteObject(StringBuilder sb, object obj, int depth)
        {
            if (obj is ISerializationCallbackReceiver receiver)
            {
                receiver.OnBeforeSerialize();
            }
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Cloner.SerializedFields(obj.GetType()))
            {
                if (depth >= 10 && !f.FieldType.IsPrimitive && f.FieldType != typeof(string) && !f.FieldType.IsEnum)
                {
                    continue;
                }
                if (!first)
                {
                    sb.Append(',');
                }
                first = false;
                WriteString(sb, f.Name);
                sb.Append(':');
                WriteValue(sb, f.GetValue(obj), f.FieldType, depth + 1);
            }
            sb.Append('}');
        }

        private static void WriteValue(StringBuilder sb, object value, Type type, int depth)
        {
            if (type == typeof(string))
            {
                WriteString(sb, (string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                sb.Append((bool)value ? "true" : "false");
            }
            else if (type == typeof(float))
            {
                sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (type == typeof(double))
            {
                sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (type.IsEnum)
            {
                sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            }
            else if (type.IsPrimitive)
            {
                sb.Append(Convert.ToString(value is char c ? (int)c : value, CultureInfo.InvariantCulture));
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                // Unity writes the referenced object's instance ID here; this stub has no instance
                // IDs, so it writes the runtime identity hash from Object.GetHashCode, and 0 for a
                // null or destroyed object.
                sb.Append("{\"instanceID\":").Append(value is Object o && o ? o.GetHashCode() : 0).Append('}');
            }
            else if (type.IsArray || Cloner.IsList(type, out _))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                sb.Append('[');
                if (value != null)
                {
                    bool first = true;
                    foreach (object item in (IEnumerable)value)
                    {
                        if (!first)
                        {
                            sb.Append(',');
                        }
                        first = false;
                        WriteValue(sb, item, et, depth);
                    }
                }
                sb.Append(']');
            }
            else
            {
                WriteObject(sb, value ?? Cloner.New(type), depth);
            }
        }

        private static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }

        private static void ReadInto(JsonElement json, object target, int depth)
        {
            foreach (FieldInfo f in Cloner.SerializedFields(target.GetType()))
            {
                if (json.TryGetProperty(f.Name, out JsonElement value) && TryRead(value, f.FieldType, depth, out object result))
                {
                    f.SetValue(target, result);
                }
            }
            if (target is ISerializationCallbackReceiver receiver)
            {
                receiver.OnAfterDeserialize();
            }
        }

        // The value of that type in the JSON; false when it does not fit (the field keeps what it had).
        internal static bool TryRead(JsonElement json, Type type, int depth, out object result)
        {
            result = null;
            JsonValueKind kind = json.ValueKind;
            if (type == typeof(string))
            {
                result = kind == JsonValueKind.String ? json.GetString() : kind == JsonValueKind.Null ? "" : json.GetRawText();
                return true;
            }
            if (type == typeof(bool))
            {
                if (kind == JsonValueKind.True || kind == JsonValueKind.False)
                {
                    result = kind == JsonValueKind.True;
                    return true;
                }
                if (kind == JsonValueKind.Number)
                {
                    result = json.GetDouble() != 0;
                    return true;
                }
                return false;
            }
            if (type.IsEnum || type.IsPrimitive)
            {
                string text = kind == JsonValueKind.Number ? json.GetRawText() : kind == JsonValueKind.String ? json.GetString() : null;
                if (text == null)
                {
                    return false;
                }
                try
                {
                    if (type.IsEnum)
                    {
                        result = long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long e)
                            ? Enum.ToObject(type, e) : Enum.Parse(type, text, true);
                    }
                    else if (type == typeof(float) || type == typeof(double))
                    {
                        double d = double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                        result = type == typeof(float) ? (object)(float)d : d;
                    }
                    else if (type == typeof(char))
                    {
                        result = (char)long.Parse(text, CultureInfo.InvariantCulture);
                    }
                    else if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal n))
                    {
                        result = Convert.ChangeType(decimal.Truncate(n), type, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        return false;
                    }
                    return true;
                }
                catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException)
                {
                    return false;
                }
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return false;
            }
            if (type.IsArray || Cloner.IsList(type, out _))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = type.IsArray ? new System.Collections.Generic.List<object>() : (IList)Activator.CreateInstance(type);
                if (kind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in json.EnumerateArray())
                    {
                        list.Add(TryRead(item, et, depth + 1, out object v) ? v : (et.IsValueType ? Activator.CreateInstance(et) : null));
                    }
                }
                else if (kind != JsonValueKind.Null)
                {
                    return false;
                }
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(et, list.Count);
                    for (int i = 0; i < list.Count; i++)
                    {
                        array.SetValue(list[i], i);
                    }
                    result = array;
                }
                else
                {
                    result = list;
                }
                return true;
            }
            if (kind != JsonValueKind.Object && kind != JsonValueKind.Null || depth > 10)
            {
                return false;
            }
            object created = Cloner.New(type);
            if (kind == JsonValueKind.Object)
            {
                ReadInto(json, created, depth + 1);
            }
            result = created;
            return true;
        }
    }

    // Stand-in for UnityEngine.ISerializationCallbackReceiver.
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
