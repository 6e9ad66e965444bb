using System;
using System.Collections.Generic;

namespace Logging
{
	/// <summary>
	/// List with a fixed capacity, the oldest items are dropped when it is full
	/// </summary>
	/// <typeparam name="T0">Type of the object we work with</typeparam>
	public class CappedList<T0> : ICollection<T0>
	{
		/// <summary>
		/// Queue itself
		/// </summary>
		private readonly List<T0> queue;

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
			queue = new List<T0>();
		}

		/// <summary>
		/// Parameter constructor
		/// </summary>
		public CappedList(int size, T0 firstItem) : this(size)
		{
			// The first item is added after the capacity check in the size constructor, so a size
			// of 1 or more is required.
			queue.Add(firstItem);
		}

		/// <summary>
		/// Parameter constructor
		/// </summary>
		public CappedList(int size, IEnumerable<T0> items) : this(size)
		{
			queue.AddRange(TimeConverter.TakeLastItems(items, size));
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
			queue = new List<T0>(size);
		}

		/// <summary>
		/// Adds item to the queue, the oldest item is dropped when the queue is full
		/// </summary>
		/// <param name="item">item to add</param>
		public void Add(T0 item)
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
		public bool Remove(T0 item)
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
		public bool Contains(T0 item)
		{
			return queue.Contains(item);
		}

		/// <summary>
		/// Copies queue
		/// </summary>
		public void CopyTo(T0[] array, int arrayIndex)
		{
			queue.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Returns enumerator over the queue
		/// </summary>
		public IEnumerator<T0> GetEnumerator()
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
