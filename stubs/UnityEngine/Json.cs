// Stand-in for the reader and writer behind JsonUtility: public and [SerializeField] fields,
// enums as numbers, nested [Serializable] objects, arrays and lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Json
    {
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (Type x = t; x != null && x != typeof(object); x = x.BaseType)
                foreach (FieldInfo f in x.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) yield return f;
        }

        internal static object Read(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            object o = Activator.CreateInstance(type, true);
            Overwrite(json, o);
            return o;
        }

        internal static void Overwrite(string json, object target)
        {
            using (JsonDocument d = JsonDocument.Parse(json)) Fill(d.RootElement, target);
        }

        static void Fill(JsonElement e, object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                JsonElement v;
                if (e.TryGetProperty(f.Name, out v)) f.SetValue(target, Value(v, f.FieldType));
            }
        }

        static object Value(JsonElement v, Type t)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.GetString();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                Array a = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (JsonElement x in v.EnumerateArray()) a.SetValue(Value(x, et), i++);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (JsonElement x in v.EnumerateArray()) l.Add(Value(x, t.GetGenericArguments()[0]));
                return l;
            }
            object o = Activator.CreateInstance(t, true);
            Fill(v, o);
            return o;
        }

        internal static string Write(object o, bool pretty)
        {
            StringBuilder sb = new StringBuilder();
            WriteValue(sb, o, pretty, 0);
            return sb.ToString();
        }

        static void WriteValue(StringBuilder sb, object v, bool pretty, int depth)
        {
            // A null field is written as null here, whereas JsonUtility writes an empty string for
            // a null string and a default instance, with all its fields, for a null nested
            // serializable object.
            if (v == null) { sb.Append("null"); return; }
            Type t = v.GetType();
            if (v is string s) { sb.Append(JsonSerializer.Serialize(s)); return; }
            if (v is bool b) { sb.Append(b ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)); return; }
            if (t.IsPrimitive) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (v is IList list)
            {
                // Elements stay on one line even when pretty output is asked for, whereas
                // JsonUtility's pretty output puts each array element on its own indented line.
                sb.Append('[');
                for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); WriteValue(sb, list[i], pretty, depth + 1); }
                sb.Append(']');
                return;
            }
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(t))
            {
                if (!first) sb.Append(',');
                first = false;
                if (pretty) sb.Append('\n').Append(' ', 4 * (depth + 1));
                sb.Append('"').Append(f.Name).Append("\":");
                WriteValue(sb, f.GetValue(v), pretty, depth + 1);
            }
            if (pretty && !first) sb.Append('\n').Append(' ', 4 * depth);
            sb.Append('}');
        }
    }
}
