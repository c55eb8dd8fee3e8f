// Stand-in for the Unity engine's JSON serializer (UnityEngine.JsonUtility.ToJson); not the engine.
// Writes public instance fields and [SerializeField] private ones (not [NonSerialized], static, const or readonly)
// whose types are serializable: primitives, strings, List<T> of those,
// [Serializable] classes/structs and the engine's math structs. Null strings become "", null lists [],
// null nested objects an object of default values. Properties, dictionaries and DateTime are skipped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj, obj.GetType(), 0);
            return sb.ToString();
        }

        static bool IsSerializableClass(Type t) =>
            !t.IsPrimitive && !t.IsEnum && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly &&
            (t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine");

        /// <summary>
        /// Only List&lt;T&gt; counts as a collection, so T[] array fields are dropped. Unity's
        /// JsonUtility writes arrays.
        /// </summary>
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static Type ElementType(Type t) => IsList(t) ? t.GetGenericArguments()[0] : null;

        static bool IsSupported(Type t, bool allowCollection)
        {
            if (t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr) || t == typeof(string)) return true;
            var el = ElementType(t);
            if (el != null) return allowCollection && IsSupported(el, false);
            // Enum fields fail every test here and are dropped, and fields that reference
            // UnityEngine.Object types are excluded. Unity writes enums as integers and such
            // references as an instanceID object.
            return IsSerializableClass(t) && !typeof(Object).IsAssignableFrom(t);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (var b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType) chain.Insert(0, b);
            foreach (var b in chain)
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (IsSupported(f.FieldType, true)) yield return f;
                }
        }

        static void WriteObject(StringBuilder sb, object obj, Type t, int depth)
        {
            sb.Append('{');
            bool first = true;
            if (depth <= 10)
                foreach (var f in Fields(t))
                {
                    if (!first) sb.Append(',');
                    first = false;
                    WriteString(sb, f.Name);
                    sb.Append(':');
                    WriteValue(sb, obj == null ? null : f.GetValue(obj), f.FieldType, depth + 1);
                }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type t, int depth)
        {
            if (v == null && t.IsValueType) v = Activator.CreateInstance(t);
            if (t == typeof(string)) WriteString(sb, (string)v ?? "");
            else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (t.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (ElementType(t) is Type el)
            {
                sb.Append('[');
                int n = 0;
                if (v != null)
                    foreach (var item in (IEnumerable)v)
                    {
                        if (n++ > 0) sb.Append(',');
                        WriteValue(sb, item, el, depth);
                    }
                sb.Append(']');
            }
            else WriteObject(sb, v, t, depth);
        }

        static void WriteString(StringBuilder sb, string s)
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
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}

