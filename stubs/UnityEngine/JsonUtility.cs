// Stand-in for Unity's UnityEngine.JsonUtility, written for this project: Unity's field rules
// (public fields and [SerializeField] fields whose type Unity serializes: primitives, strings,
// enums as numbers, [Serializable] classes and structs, arrays and List<T> of those; no properties)
// applied through a contract resolver, the JSON itself handed on to Newtonsoft.Json. As Unity does,
// ToJson writes a null string as "" and a null array or list as [].
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => ToJson(obj, false);

        /// <summary>
        /// Arrays, lists and plain values go to Newtonsoft.Json as they are and come out as JSON
        /// arrays and values; Unity's JsonUtility handles only objects at the top level.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            StringWriter text = new StringWriter();
            using (JsonTextWriter writer = new JsonTextWriter(text) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
            {
                JsonSerializer.Create(Settings).Serialize(writer, obj);
            }
            return text.ToString();
        }

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, Settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, Settings);

        sealed class UnityFieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> fields = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && IsSerialized(f.FieldType))
                        {
                            fields.Add(f);
                        }
                    }
                }
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.ValueProvider = new NullAsEmpty(p.ValueProvider, p.PropertyType);
                return p;
            }

            static bool IsSerialized(Type t)
            {
                if (t.IsArray)
                {
                    t = t.GetElementType();
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    t = t.GetGenericArguments()[0];
                }
                if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                {
                    return true;
                }
                return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray && !t.IsGenericType
                    && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t);
            }
        }

        sealed class NullAsEmpty : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;

            public NullAsEmpty(IValueProvider inner, Type type)
            {
                this.inner = inner;
                this.type = type;
            }

            public object GetValue(object target)
            {
                object v = inner.GetValue(target);
                // Only strings, arrays and generic lists are replaced, so a null field of a
                // [Serializable] class is written as null here; Unity has no null for such fields
                // and writes an instance with default values.
                if (v != null || !(type == typeof(string) || type.IsArray || type.IsGenericType))
                {
                    return v;
                }
                return type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type);
            }

            public void SetValue(object target, object value) => inner.SetValue(target, value);
        }
    }
}
