/*
 * Reads a JSON file from disk and turns it into an instance of T with FullSerializer. Each
 * provider keeps one fsSerializer, and every DeserializeData call reuses it.
 */
using System.IO;
using FullSerializer;
using UnityEngine;

namespace HamsterZombies.Utils
{
    public class DataProvider<T>
    {
        private fsSerializer _Serializer;

        public DataProvider()
        {
            _Serializer = new fsSerializer();
        }

        /// <summary>
        /// Reads the whole file as text and parses it into an fsData tree, then deserializes into
        /// model, which starts as default(T). AssertSuccessWithoutWarnings throws when the result
        /// reports a failure or any warning, so only a clean conversion returns a value.
        /// </summary>
        public T DeserializeData(string path)
        {
            using (var reader = new StreamReader(path))
            {
                var dataAsJson = reader.ReadToEnd();

                reader.Close();

                fsData data;
                fsJsonParser.Parse(dataAsJson, out data);

                var model = default(T);

                _Serializer.TryDeserialize(data, ref model).AssertSuccessWithoutWarnings();
                
                return model;
            }
        }
    }
}
