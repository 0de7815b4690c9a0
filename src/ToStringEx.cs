/*
 * Extension methods that join the ToString results of a sequence's non-null items with a
 * separator. A null source or a null or empty separator throws ArgumentException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class ToStringEx
{
    public static string ToString<T>(this IEnumerable<T> source, string separator)
    {
        if (source == null)
        {
            throw new ArgumentException("Parameter source can not be null.");
        }

        if (string.IsNullOrEmpty(separator))
        {
            throw new ArgumentException("Parameter separator can not be null or empty.");
        }

        // Null items are dropped rather than shown as empty, so [1, null, 3] with "," gives "1,3".
        var result = (from n in source where n != null select n.ToString()).ToArray();

        return string.Join(separator, result);
    }

    public static string ToString(this IEnumerable source, string separator)
    {
        if (source == null)
        {
            throw new ArgumentException("Parameter source can not be null.");
        }

        if (string.IsNullOrEmpty(separator))
        {
            throw new ArgumentException("Parameter separator can not be null or empty.");
        }

        // Cast<object> lets the non-generic overload use the same query. Value-type items arrive
        // boxed, so they are never null.
        var result = (from n in source.Cast<object>() where n != null select n.ToString()).ToArray();

        return string.Join(separator, result);
    }
}
