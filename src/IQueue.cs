/*
 * Declares a first-in, first-out queue, including a Dequeue overload that removes several items at
 * once and returns them as an array.
 */
using System.Collections.Generic;

namespace _442ToImage
{
    /// <summary>
    /// Queue interface
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IQueue<T>
    {
        int Count { get; }
        bool IsEmpty { get; }
        void Enqueue(T item);
        T Peek();
        bool Contains(T item);
        T Dequeue();
        T[] Dequeue(int count);
        void Clear();
        IEnumerator<T> GetEnumerator();
    }
}
