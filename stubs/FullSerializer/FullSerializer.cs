// Stand-in for a JSON library (FullSerializer): hands on to Newtonsoft.Json, reading fields as the engine serializes them.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace FullSerializer
{
    public sealed class fsData
    {
        internal readonly JToken token;
        internal readonly string error;
        internal fsData(JToken token, string error) { this.token = token; this.error = error; }
    }

    public struct fsResult
    {
        private readonly string error;
        private fsResult(string error) { this.error = error; }
        internal static fsResult Success => new fsResult(null);
        internal static fsResult Fail(string error) => new fsResult(error);

        public void AssertSuccessWithoutWarnings()
        {
            // Results here never carry warnings, so only a failure throws, while FullSerializer
            // also throws when warnings were recorded.
            if (error != null) throw new InvalidOperationException(error);
        }
    }

    public static class fsJsonParser
    {
        public static fsResult Parse(string input, out fsData data)
        {
            try
            {
                data = new fsData(JToken.Parse(input), null);
                return fsResult.Success;
            }
            catch (JsonException e)
            {
                data = new fsData(null, "JSON parse failed: " + e.Message);
                return fsResult.Fail(data.error);
            }
        }
    }

    public class fsSerializer
    {
        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new EngineFieldsResolver() });

        public fsResult TryDeserialize<T>(fsData data, ref T instance)
        {
            if (data.error != null) return fsResult.Fail(data.error);
            try
            {
                instance = data.token.ToObject<T>(serializer);
                return fsResult.Success;
            }
            catch (Exception e)
            {
                return fsResult.Fail("Conversion to " + typeof(T) + " failed: " + e.Message);
            }
        }

        // Objects are read through their fields only: public ones and [SerializeField] ones, inherited included.
        private class EngineFieldsResolver : DefaultContractResolver
        {
            /// <summary>
            /// Properties are never read or written, unlike FullSerializer, which also handles
            /// public auto-properties and members marked with its own attribute.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized || f.IsInitOnly) continue;
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) members.Add(f);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }
}
