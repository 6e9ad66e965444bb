// Stand-in for the TWS API client library: the line protocol that this stand-in and the TWS stand-in
// (stubs/TwsStandIn) speak. It is their own, not the maker's: one message per line, its name, then
// each field as JSON, separated by tabs.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization.Json;
using System.Text;

namespace IBApi
{
    internal static class Wire
    {
        public static string Encode(string name, object[] fields) => name + string.Concat(fields.Select(field => "\t" + ToJson(field)));

        /// <summary>
        /// Calls the public method of the target that has the message's name and number of fields.
        /// </summary>
        public static void Dispatch(object target, string line)
        {
            var parts = line.Split('\t');
            var method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == parts[0] && m.GetParameters().Length == parts.Length - 1
                && !m.GetParameters().Any(p => p.ParameterType == typeof(Exception)));
            if (method == null)
            {
                return;
            }

            var fields = method.GetParameters().Select((parameter, i) => FromJson(parts[i + 1], parameter.ParameterType)).ToArray();
            try
            {
                method.Invoke(target, fields);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static string ToJson(object value)
        {
            if (value == null)
            {
                return "null";
            }

            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(value.GetType()).WriteObject(stream, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static object FromJson(string json, Type type)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return new DataContractJsonSerializer(type).ReadObject(stream);
            }
        }
    }
}
