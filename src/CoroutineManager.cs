using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs coroutines for objects that are not behaviours, each under a key that can stop it.
/// </summary>
public class CoroutineManager : MonoSingleton<CoroutineManager>
{
    private readonly Dictionary<string, Coroutine> _Coroutines = new Dictionary<string, Coroutine>();

    public void AddCoroutine(string key, IEnumerator routine)
    {
        RemoveCoroutine(key);
        _Coroutines[key] = StartCoroutine(Run(key, routine));
    }

    public void RemoveCoroutine(string key)
    {
        if (_Coroutines.TryGetValue(key, out var coroutine))
        {
            _Coroutines.Remove(key);
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
        }
    }

    private IEnumerator Run(string key, IEnumerator routine)
    {
        yield return routine;
        _Coroutines.Remove(key);
    }
}
