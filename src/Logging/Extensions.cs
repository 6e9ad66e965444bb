using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using JetBrains.Annotations;

namespace Logging
{
	/// <summary>
	/// Internal used extensions
	/// </summary>
	internal static class Extensions
	{
		/// <summary>
		/// Updates an array with new values but only swaps parameters with number of the new array values. Last old values are discarded
		/// So if we do not want to overwrite any old values, a correct old array to save such data shoud be created beforehand
		/// </summary>
		/// <param name="currentValues">List of current values</param>
		/// <param name="newValues">List of new values which will (partially or complettely) replace old values</param>
		public static void ShiftAndFill<T>(this IList<T> currentValues, [CanBeNull] params T[] newValues)
		{
			// The list length never changes. New values go to the end, and the same number of the
			// oldest values drop off the front.
			var currentValuesLength = currentValues?.Count ?? 0;
			var tickValuesLength = newValues?.Length ?? 0;

			if (currentValues == null || currentValuesLength == 0 || tickValuesLength == 0)
			{
				return;
			}

			// More new values than slots: only the last ones fit. Example: current [a,b] with new
			// [x,y,z] gives [y,z].
			if (currentValuesLength < tickValuesLength)
			{
				for (var i = 0; i < currentValuesLength; i++)
				{
					currentValues[i] = newValues[tickValuesLength - currentValuesLength + i];
				}

				return;
			}

			// Example: [a,b,c,d] with new [x,y] gives [c,d,x,y]. The first two slots take the
			// shifted old values and the last two take the new ones.
			for (var i = 0; i < currentValuesLength; i++)
			{
				currentValues[i] = i < currentValuesLength - tickValuesLength ? currentValues[i + tickValuesLength] : newValues[i - (currentValuesLength - tickValuesLength)];
			}
		}

		/// <summary>
		/// Converts a valid DateTime to its UTC unix timestamp representation
		/// </summary>
		public static ulong ToUnixSeconds(this DateTime dateTime)
		{
			// DateTimeZero has Unspecified kind, and Subtract ignores Kind, so the caller must
			// pass a UTC value. Fractions are truncated, so 1.9 s gives 1. Values before 1970 give
			// a negative difference, which cannot be cast to ulong meaningfully.
			return (ulong) (dateTime.Subtract(DateTimeZero).TotalSeconds);
		}

		public static string CapitalizeFirst(this string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}

			var chars = text.ToCharArray();

			// Only the first character changes, using the current culture. Null or empty input is
			// returned unchanged.
			chars[0] = char.ToUpper(chars[0]);

			return new string(chars);
		}

		/// <summary>
		/// Returns the last <paramref name="count"/> items, in their order
		/// </summary>
		public static IEnumerable<T> TakeLastItems<T>(IEnumerable<T> items, int count)
		{
			var list = items.ToList();
			return list.Skip(Math.Max(0, list.Count - count));
		}

		private static readonly DateTime DateTimeZero = new DateTime(1970, 1, 1);
	}

	/// <summary>
	/// Json serialization helpers
	/// </summary>
	internal static class JsonSerializer
	{
		public static string Serialize<T>([CanBeNull] T objectToSerialize)
		{
			// The serializer is chosen by the static type T, not by the runtime type of the
			// object.
			var jsonSerializer = GetSerializer(typeof(T));

			using (var memoryStream = new MemoryStream())
			{
				jsonSerializer.WriteObject(memoryStream, objectToSerialize);
				// DataContractJsonSerializer writes UTF-8, which is what StreamReader reads by
				// default.
				memoryStream.Position = 0;

				using (var streamReader = new StreamReader(memoryStream))
				{
					return streamReader.ReadToEnd();
				}
			}
		}

		[CanBeNull]
		public static T Deserialize<T>(string jsonStr) where T : class
		{
			// A null jsonStr makes Encoding.GetBytes throw. A result that is not of type T comes
			// back as null.
			using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonStr)))
			{
				var jsonSerializer = GetSerializer(typeof(T));

				return jsonSerializer.ReadObject(memoryStream) as T;
			}
		}

		private static DataContractJsonSerializer GetSerializer(Type type)
		{
			// One serializer is cached per type. UseSimpleDictionaryFormat writes dictionaries as
			// plain JSON objects instead of lists of key/value pairs.
			return Serializers.GetOrAdd(type, t => new DataContractJsonSerializer(t, 
				new DataContractJsonSerializerSettings()
				{
					SerializeReadOnlyTypes = true,
					UseSimpleDictionaryFormat = true
				}));
		}

		private static readonly ConcurrentDictionary<Type, DataContractJsonSerializer> Serializers = new ConcurrentDictionary<Type, DataContractJsonSerializer>();
	}
}
