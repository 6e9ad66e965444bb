/*
 * Keeps a thread-safe first-in, first-out queue of messages, trimmed back to a fixed size after
 * each add, and lets consumers take messages off in batches.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Logging
{
    internal class BoundedQueue<TMessage>
    {
        private readonly ConcurrentQueue<TMessage> _concurrentQueue;
        //-----------------------------------------------------------------
        private readonly int _size;
        //-----------------------------------------------------------------
        public IReadOnlyCollection<TMessage> Items => _concurrentQueue;
        //-----------------------------------------------------------------
        public BoundedQueue(int size)
        {
            _concurrentQueue = new ConcurrentQueue<TMessage>();
            _size = size;
        }
        //-----------------------------------------------------------------
        public void Add(TMessage message)
        {
            _concurrentQueue.Enqueue(message);
            // The oldest items are dropped until the count fits: with size 3 and a, b, c queued,
            // adding d removes a. A size of 0 or less leaves nothing queued.
            while (_concurrentQueue.Count > _size)
            {
                _concurrentQueue.TryDequeue(out _);
            }
        }
        //-----------------------------------------------------------------
        public ICollection<TMessage> DequeueBatch(int numberOfElements)
        {
            // Returns up to numberOfElements items, oldest first, and stops early when the queue
            // runs dry; a negative count throws from the List constructor.
            var messages = new List<TMessage>(numberOfElements);

            for (var i = 0; i < numberOfElements; i++)
            {
                if (_concurrentQueue.TryDequeue(out var message))
                {
                    messages.Add(message);
                }
                else
                {
                    break;
                }
            }

            return messages;
        }
        //-----------------------------------------------------------------
    }
}
