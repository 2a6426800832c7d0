/*
 * GetRound returns the eight points around a center at distance lenth, clockwise from bottom-left
 * with y pointing up; around (2,3) with 1, the first point is (1,2).
 */
using System.Collections.Generic;
using UnityEngine;

public class Vector2Help
{

    public static List<Vector2> GetRound(Vector2 vector, int lenth)
    {
        return new List<Vector2>
        {
         vector+new Vector2(-lenth,-lenth),
         vector+new Vector2(-lenth,0),
         vector+new Vector2(-lenth,lenth),
         vector+new Vector2(0,lenth),
         vector+new Vector2(lenth,lenth),
         vector+new Vector2(lenth,0),
         vector+new Vector2(lenth,-lenth),
         vector+new Vector2(0,-lenth),
        };
    }
}
