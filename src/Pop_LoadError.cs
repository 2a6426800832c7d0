/*
 * An empty pop-up window that uses only PopWindowBase behavior.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Pop_LoadError : PopWindowBase
{

}
