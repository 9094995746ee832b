// Stand-in for JsonFx.Json (JsonFx 1.x): JsonReader.Deserialize<T> into fields/properties, [JsonMember], [JsonOptIn], JsonConverter; parsing hands on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace JsonFx.Json
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonMemberAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public class JsonOptInAttribute : Attribute
    {
    }

    public abstract class JsonConverter
    {
        public abstract bool CanConvert(Type t);

        public abstract object ReadJson(Type type, Dictionary<string, object> value);

        public abstract Dictionary<string, object> WriteJson(Type type, object value);

        protected float CastFloat(object o)
        {
            if (o == null)
            {
                return 0f;
            }
            try
            {
                return Convert.ToSingle(o, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0f;
            }
        }
    }

    public class JsonReaderSettings
    {
        internal readonly List<JsonConverter> Converters = new List<JsonConverter>();

        public void AddTypeConverter(JsonConverter converter)
        {
            Converters.Add(converter);
        }
    }

    public class JsonReader
    {
        private readonly string _text;
        private readonly JsonReaderSettings _settings;

        public JsonReader(string input, JsonReaderSettings settings)
        {
            _text = input;
            _settings = settings ?? new JsonReaderSettings();
        }

        public T Deserialize<T>()
        {
            if (string.IsNullOrWhiteSpace(_text))
            {
                return default(T);
            }
            object raw;
            using (var doc = JsonDocument.Parse(_text, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                raw = ToRaw(doc.RootElement);
            }
            return (T)Coerce(typeof(T), raw);
        }

        private static object ToRaw(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject())
                    {
                        dict[p.Name] = ToRaw(p.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in e.EnumerateArray())
                    {
                        list.Add(ToRaw(item));
                    }
                    return list.ToArray();
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    int i;
                    long l;
                    if (e.TryGetInt32(out i))
                    {
                        return i;
                    }
                    if (e.TryGetInt64(out l))
                    {
                        return l;
                    }
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        private object Coerce(Type t, object v)
        {
            var under = Nullable.GetUnderlyingType(t);
            if (under != null)
            {
                return v == null ? null : Coerce(under, v);
            }
            if (v == null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            var dict = v as Dictionary<string, object>;
            if (dict != null)
            {
                foreach (var c in _settings.Converters)
                {
                    if (c.CanConvert(t))
                    {
                        return c.ReadJson(t, dict);
                    }
                }
            }
            if (t == typeof(object))
            {
                return v;
            }
            // A Unity asset cannot be made from JSON; the member stays null.
            if (typeof(UnityEngine.Object).IsAssignableFrom(t))
            {
                return null;
            }
            if (t.IsEnum)
            {
                var s = v as string;
                return s != null ? Enum.Parse(t, s, true) : Enum.ToObject(t, v);
            }
            if (t.IsPrimitive || t == typeof(string) || t == typeof(decimal))
            {
                return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            }
            var items = v as object[];
            if (items != null)
            {
                return CoerceList(t, items);
            }
            if (dict != null)
            {
                return CoerceObject(t, dict);
            }
            if (t.IsInstanceOfType(v))
            {
                return v;
            }
            throw new FormatException("Cannot read " + v.GetType().Name + " as " + t.Name);
        }

        private object CoerceList(Type t, object[] items)
        {
            if (t.IsArray)
            {
                var elem = t.GetElementType();
                var arr = Array.CreateInstance(elem, items.Length);
                for (int k = 0; k < items.Length; k++)
                {
                    arr.SetValue(Coerce(elem, items[k]), k);
                }
                return arr;
            }
            Type itemType = typeof(object);
            if (t.IsGenericType && t.GetGenericArguments().Length == 1)
            {
                itemType = t.GetGenericArguments()[0];
            }
            if (t.IsInterface)
            {
                t = typeof(List<>).MakeGenericType(itemType);
            }
            var list = (IList)Activator.CreateInstance(t);
            foreach (var item in items)
            {
                list.Add(Coerce(itemType, item));
            }
            return list;
        }

        private object CoerceObject(Type t, Dictionary<string, object> dict)
        {
            if (t.IsGenericType && t.GetGenericArguments().Length == 2 && typeof(IDictionary).IsAssignableFrom(t.IsInterface ? typeof(Dictionary<,>).MakeGenericType(t.GetGenericArguments()) : t))
            {
                var args = t.GetGenericArguments();
                if (t.IsInterface)
                {
                    t = typeof(Dictionary<,>).MakeGenericType(args);
                }
                var result = (IDictionary)Activator.CreateInstance(t);
                foreach (var kv in dict)
                {
                    result[Coerce(args[0], kv.Key)] = Coerce(args[1], kv.Value);
                }
                return result;
            }
            object obj = Activator.CreateInstance(t, true);
            bool optIn = t.IsDefined(typeof(JsonOptInAttribute), true);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var kv in dict)
            {
                var field = t.GetField(kv.Key, flags);
                if (field != null && !field.IsInitOnly && Readable(field, field.IsPublic, optIn))
                {
                    field.SetValue(obj, Coerce(field.FieldType, kv.Value));
                    continue;
                }
                var prop = t.GetProperty(kv.Key, flags);
                if (prop != null && prop.CanWrite && prop.GetIndexParameters().Length == 0)
                {
                    var setter = prop.GetSetMethod(true);
                    if (Readable(prop, setter.IsPublic, optIn))
                    {
                        prop.SetValue(obj, Coerce(prop.PropertyType, kv.Value));
                    }
                }
            }
            return obj;
        }

        private static bool Readable(MemberInfo m, bool isPublic, bool optIn)
        {
            bool marked = m.IsDefined(typeof(JsonMemberAttribute), true);
            return optIn ? marked : isPublic || marked;
        }
    }
}
