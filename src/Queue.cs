using System;
using System.Collections.Generic;
using System.Linq;

namespace _442ToImage
{
    /// <summary>
    /// Queue class
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Queue<T> : IQueue<T>
    {
        private int size;
        private T[] items;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="c">Queue size</param>
        public Queue(int c)
        {
            size = 0;
            // Holds at most c items. The spare slot lets Dequeue read items[size] while shifting a
            // full queue without leaving the array.
            items = new T[c + 1];
        }
        /// <summary>
        /// Count the number of elements in queue
        /// </summary>
        public int Count
        {
            get { return size; }
        }
        /// <summary>
        /// Is queue empty
        /// </summary>
        public bool IsEmpty
        {
            get { return size == 0; }
        }
        /// <summary>
        /// Add element to queue
        /// </summary>
        /// <param name="item">Element to add</param>
        public void Enqueue(T item)
        {
            items[size] = item;
            size++;
        }
        /// <summary>
        /// Get the first element without removing it from queue
        /// </summary>
        /// <returns>First element</returns>
        public T Peek()
        {
            // An empty queue yields default(T) rather than throwing.
            if (size == 0)
            {
                return default(T);
            }
            return items[0];
        }
        /// <summary>
        /// Check if queue contains given element
        /// </summary>
        /// <param name="item">Item to check</param>
        /// <returns>Does queue contains sufh item</returns>
        public bool Contains(T item)
        {
            foreach (T itemCompare in this)
            {
                // object.Equals treats two nulls as equal, so a null item is found if one was
                // enqueued.
                if (object.Equals(itemCompare, item))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Take the first item and remove it from queue
        /// </summary>
        /// <returns>The first item</returns>
        public T Dequeue()
        {
            // The head always sits at index 0. Every removal shifts the remaining items down one
            // slot.
            T item = items[0];

            for (int i = 0; i < size; i++)
            {
                items[i] = items[i + 1];
            }
            
            size--;

            return item;
        }
        /// <summary>
        /// Take mulitple items and remove them from queue
        /// </summary>
        /// <param name="count">Number of items to dequeue</param>
        /// <returns>Array of items</returns>
        public T[] Dequeue(int count)
        {
            T[] item = new T[count];
            for (int i = 0; i < count; i++)
            {
                item[i] = items[i];
            }
            // After the first count items are copied out in order, the rest move down by count.
            for (int i = 0; i < size - count; i++)
            {
                items[i] = items[i + count];
            }
            size -= count;

            return item;
        }
        /// <summary>
        /// Clear queue
        /// </summary>
        public void Clear()
        {
            // Only the count is reset. Old references stay in the array until they are
            // overwritten.
            size = 0;
        }
        /// <summary>
        /// Iterate trough queue
        /// </summary>
        /// <returns>Next element</returns>
        public IEnumerator<T> GetEnumerator()
        {
            for (int counter = 0; counter < size; counter++)
            {
                yield return items[counter];
            }
        }
    }
}
