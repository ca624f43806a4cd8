// Stand-in for Unity's JsonUtility: Newtonsoft.Json over the fields Unity serializes (public or [SerializeField], no properties).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(),
            NullValueHandling = NullValueHandling.Ignore
        };

        /// <summary>
        /// Unlike Unity, which needs the JSON to represent an object type, this stub also reads a
        /// top-level array into T.
        /// </summary>
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        class UnityFieldsResolver : DefaultContractResolver
        {
            /// <summary>
            /// Members are picked only by visibility and attributes, so dictionary fields and
            /// nested class fields whose type lacks [Serializable] are written too; Unity's
            /// JsonUtility skips both.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var fields = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))));
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                // Unity writes a null string as "".
                if (p.PropertyType == typeof(string))
                {
                    p.ValueProvider = new NullStringAsEmpty(p.ValueProvider);
                }
                return p;
            }
        }

        class NullStringAsEmpty : IValueProvider
        {
            readonly IValueProvider inner;
            public NullStringAsEmpty(IValueProvider inner) { this.inner = inner; }
            public object GetValue(object target) { return inner.GetValue(target) ?? ""; }
            public void SetValue(object target, object value) { inner.SetValue(target, value); }
        }
    }
}
