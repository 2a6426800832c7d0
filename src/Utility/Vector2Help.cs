/*
 * Returns the eight positions around a point at a given offset, starting at the lower left and
 * going clockwise when y points up.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    public class Vector2Help
    {
        public static List<Vector2> GetRound(Vector2 vector, int lenth)
        {
            // Example: (5,5) with offset 1 gives (4,4),(4,5),(4,6),(5,6),(6,6),(6,5),(6,4),(5,4);
            // the point itself is not included.
            return new List<Vector2>
            {
                vector + new Vector2(-lenth, -lenth),
                vector + new Vector2(-lenth, 0),
                vector + new Vector2(-lenth, lenth),
                vector + new Vector2(0, lenth),
                vector + new Vector2(lenth, lenth),
                vector + new Vector2(lenth, 0),
                vector + new Vector2(lenth, -lenth),
                vector + new Vector2(0, -lenth)
            };
            
        } 
    }
}
