using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Diagnostics.Contracts;

public static class IEnumerableExtension
{
    /// <summary>
    /// シーケンスを指定したサイズずつのサブリストにして返します。
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="chunkSize">Each sublist size. Must be greater than 0.</param>
    /// <returns>Seuqence of sublists (each sublist is `IList&lt;T&gt;`)</returns>
    /// <remarks>
    /// Brought from: http://stackoverflow.com/questions/13731796/create-batches-in-linq
    /// </remarks>
    public static IEnumerable<IList<T>> ToSublists<T>(this IEnumerable<T> source, int chunkSize)
    {
        // Because this is an iterator, these checks run only when enumeration starts, not at the
        // call, so a bad argument surfaces at the first MoveNext.
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (chunkSize <= 0) throw new ArgumentException("Must be greater than 0.", nameof(chunkSize));

        var currentChunk = new List<T>();
        foreach (var val in source)
        {
            currentChunk.Add(val);
            if (currentChunk.Count == chunkSize)
            {
                yield return currentChunk;
                // A new list is needed because the previous one was handed to the caller; clearing
                // it would change a chunk already returned.
                currentChunk = new List<T>();
            }
        }
        // The last chunk may be short: 5 items by 2 give [1,2], [3,4], [5]. An empty source yields
        // no chunks.
        if (currentChunk.Count > 0)
            yield return currentChunk;
    }
}
