using System.Threading;

namespace Logging
{
	/// <summary>
	/// Service class to work with integers via interlocked static class
	/// </summary>
	internal class RequestIdCounter
	{
		/// <summary>
		/// value to store
		/// </summary>
		private int number;

		/// <summary>
		/// Current value
		/// </summary>
		public int Value
		{
			// Volatile reads and Interlocked writes let threads see each other's updates without a
			// lock.
			get => Thread.VolatileRead(ref number);
			set => Interlocked.Exchange(ref number, value);
		}

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="n">initial value</param>
		public RequestIdCounter(int n)
		{
			// A plain write is enough here because the object is not yet shared with other
			// threads.
			number = n;
		}

		/// <summary>
		/// Increments value by one
		/// </summary>
		public void Increment()
		{
			// The new value is not returned. A later read of Value may already include increments
			// made by other threads.
			Interlocked.Increment(ref number);
		}

		/// <summary>
		/// Adds to the number value from the parameter
		/// </summary>
		/// <param name="n">number to add to the stored value</param>
		public void Add(int n)
		{
			Interlocked.Add(ref number, n);
		}
	}
}
