/*
 * An empty pop-up window that uses only PopWindowBase behavior.
 */
using UnityEngine;

public class Pop_MoreGame : PopWindowBase
{
    
}
