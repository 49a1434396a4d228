using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action after a delay for callers that are not MonoBehaviours or may be disabled
/// meanwhile. Its object is made on first use (again after a scene load destroyed it).
/// </summary>
public class Game_Invoker : MonoBehaviour
{
    private static Game_Invoker instance;

    public static void InvokeDelayed(Action action, float delay)
    {
        if (instance == null)
        {
            instance = new GameObject("Game_Invoker").AddComponent<Game_Invoker>();
        }
        instance.StartCoroutine(instance.InvokeAfter(action, delay));
    }

    private IEnumerator InvokeAfter(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }
}
