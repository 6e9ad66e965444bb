using System;
using System.Collections.Generic;
using System.Linq;

namespace Logging
{
	internal static partial class TimeConverter
	{
		/// <summary>
		/// Returns the last <paramref name="count"/> items, in their order
		/// </summary>
		public static IEnumerable<T> TakeLastItems<T>(IEnumerable<T> items, int count)
		{
			var list = items.ToList();
			return list.Skip(Math.Max(0, list.Count - count));
		}
	}
}
