/*
 * Compares two lists element by element, in order, using Equals.
 */
using System.Collections.Generic;

namespace Utility
{
    public class IListHelp
    {
        public static bool IsContentEquals<T>(List<T> a, List<T> b)
        {
            // Two null lists count as equal; one null and one list do not.
            if (null == a || null == b)
                return a == b;
            if (a.Count != b.Count)
                return false;
            
            var isEqual = true;
            for (int i = 0, len = a.Count; i < len; i++)
            {
                // Null elements match only nulls; otherwise a[i].Equals decides, so [1,2] against
                // [2,1] is false, and the loop stops at the first mismatch.
                if (null == a[i])
                    isEqual &= null == b[i];
                else
                    isEqual &= a[i].Equals(b[i]);
                if (!isEqual)
                    break;
            }
            
            return isEqual;
        }
    }
}
