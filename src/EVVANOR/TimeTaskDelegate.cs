/*
 * Declares a callback type that takes no parameters and returns nothing.
 */
using UnityEngine;

namespace EVVANOR
{
    public delegate void TimeTaskDelegate();
}
