/*
 * Binary searches for the first and last index of a value in a list sorted by the default
 * comparer. They return -1 when the value is absent, and each copies the list to an array once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class IListExtension
{
    public static int LeftEdgeSearch<T>(this IList<T> source, T value)
    {
        var last = -1;
        var right = source.Count;

        // memoize (call ToArray)
        var memoize = source.ToArray();
        // Each hit becomes the exclusive end of the next search, so the loop ends on the leftmost
        // match: for [1,2,2,2,3] and 2 the hits are 2, then 1, then a miss, so it returns 1.
        while (!((right = Array.BinarySearch(memoize, 0, right, value)) < 0))
        {
            last = right;
        }
        return last;
    }

    public static int RightEdgeSearch<T>(this IList<T> source, T value)
    {
        var last = -1;
        var left = -1;
        var len = source.Count;

        // memoize (call ToArray)
        var memoize = source.ToArray();
        // Each hit moves the start past itself and shrinks the length to match, so the last hit is
        // the rightmost match.
        while (!((left = Array.BinarySearch(memoize, left + 1, len, value)) < 0))
        {
            last = left;
            len = source.Count - (left + 1);
        }
        return last;
    }
}
