/*
 * Converts values to and from JSON text with DataContractJsonSerializer, keeping one serializer
 * per type in a shared cache. ToJson writes to a memory stream and reads it back as a string,
 * while FromJson decodes the string as UTF-8 bytes before reading.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace App.Controls {
    internal static class JsonHelper {
        /// <summary>
        /// Thread-safe cache keyed by the requested type, so each type's serializer is built once
        /// and then reused by later calls.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, DataContractJsonSerializer> Serializers = new ConcurrentDictionary<Type, DataContractJsonSerializer>();

        public static string ToJson<T>(T value)
        {
            DataContractJsonSerializer serializer = GetSerializer(typeof(T));

            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                // Rewinds the stream after writing, otherwise the reader would start at the end
                // and return an empty string.
                stream.Position = 0L;

                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public static T FromJson<T>(string json) where T : class
        {
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                DataContractJsonSerializer serializer = GetSerializer(typeof(T));
                // The `as` cast returns null instead of throwing when the result is not a T.
                return serializer.ReadObject(stream) as T;
            }
        }

        private static DataContractJsonSerializer GetSerializer(Type type)
        {
            // Under concurrent first use, CreateSerializer may run more than once for a type, but
            // only one result is kept.
            return Serializers.GetOrAdd(type, CreateSerializer);
        }

        private static DataContractJsonSerializer CreateSerializer(Type type)
        {
            // The simple dictionary format writes dictionaries as plain JSON objects rather than
            // as key/value arrays.
            return new DataContractJsonSerializer(type, new DataContractJsonSerializerSettings
            {
                SerializeReadOnlyTypes = true,
                UseSimpleDictionaryFormat = true
            });
        }
    }
}
