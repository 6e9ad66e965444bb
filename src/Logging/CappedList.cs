using System;
using System.Collections.Generic;

namespace Logging
{
	/// <summary>
	/// List with a fixed capacity, the oldest items are dropped when it is full
	/// </summary>
	/// <typeparam name="T">Type of the object we work with</typeparam>
	public class CappedList<T> : ICollection<T>
	{
		/// <summary>
		/// Queue itself
		/// </summary>
		private readonly List<T> queue;

		/// <summary>
		/// Maximal number of items
		/// </summary>
		public int Capacity { get; set; }

		/// <summary>
		/// Retunrs count of items in the queue
		/// </summary>
		public int Count => queue.Count;

		/// <summary>
		/// Returns true if the queue is read only
		/// </summary>
		public bool IsReadOnly => false;

		/// <summary>
		/// Parameterless constructor
		/// </summary>
		[Obsolete("Should never be called directly from a code, only used for serialization", true)]
		private CappedList()
		{
			// A deserialized list has no known cap, so it keeps every item it is given.
			Capacity = int.MaxValue;
			queue = new List<T>();
		}

		/// <summary>
		/// Parameter constructor
		/// </summary>
		public CappedList(int size, T firstItem) : this(size)
		{
			// The first item is added after the capacity check in the size constructor, so a size
			// of 1 or more is required.
			queue.Add(firstItem);
		}

		/// <summary>
		/// Parameter constructor
		/// </summary>
		public CappedList(int size, IEnumerable<T> items) : this(size)
		{
			queue.AddRange(Extensions.TakeLastItems(items, size));
		}

		/// <summary>
		/// Value constructor
		/// </summary>
		public CappedList(int size)
		{
			// A size of zero or less throws, so Capacity is always at least 1 after construction.
			if (size <= 0) throw new ArgumentOutOfRangeException(nameof(size), "Size should be > 0");

			Capacity = size;
			// The list is preallocated to the cap, so adding items never forces it to grow.
			queue = new List<T>(size);
		}

		/// <summary>
		/// Adds item to the queue, the oldest item is dropped when the queue is full
		/// </summary>
		/// <param name="item">item to add</param>
		public void Add(T item)
		{
			// When full, or past a Capacity lowered since, ShiftAndFill with one item moves every
			// element left by one, dropping the oldest. Example: capacity 3 with [a,b,c], adding d
			// gives [b,c,d]. This costs time proportional to Capacity on each add.
			if (queue.Count >= Capacity)
				queue.ShiftAndFill(item);
			else
				queue.Add(item);
		}

		/// <summary>
		/// Removes item from queue
		/// </summary>
		/// <param name="item">item to remove</param>
		/// <returns>True if the item was removed</returns>
		public bool Remove(T item)
		{
			// Removing an item frees a slot, so the next Add appends again instead of shifting.
			return queue.Remove(item);
		}

		/// <summary>
		/// Clears queue
		/// </summary>
		public void Clear()
		{
			queue.Clear();
		}

		/// <summary>
		/// Checks if queue contains item
		/// </summary>
		/// <param name="item">Item to check existsting of</param>
		public bool Contains(T item)
		{
			return queue.Contains(item);
		}

		/// <summary>
		/// Copies queue
		/// </summary>
		public void CopyTo(T[] array, int arrayIndex)
		{
			queue.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Returns enumerator over the queue
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			return queue.GetEnumerator();
		}

		/// <summary>
		/// Returns enumerator over the queue
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
