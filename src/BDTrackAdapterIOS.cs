/*
 * Declares BDTrackAdapterIOS, a class with no members or state.
 */
using UnityEngine;

public class BDTrackAdapterIOS
{
}
