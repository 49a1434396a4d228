// Stand-in for Stan's Assets' common pieces (SA.Common): the self-creating singleton, the result model and the native reply helper.
using System;
using System.Collections;
using UnityEngine;

namespace SA.Common.Pattern
{
    /// <summary>
    /// A manager that exists once: the first use finds it in the scene or creates its own object,
    /// which survives scene loads.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance = null;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }
    }
}

namespace SA.Common.Models
{
    /// <summary>
    /// Outcome of a native call: succeeded when it carries no error.
    /// </summary>
    public class Result
    {
        public Result()
        {
        }

        public Result(string error)
        {
            Error = error;
        }

        public string Error { get; private set; }

        public bool IsSucceeded
        {
            get { return Error == null; }
        }
    }
}

namespace SA.Common.Base
{
    /// <summary>
    /// The native side answers on a later frame, never inside the call that asked: the reply runs
    /// after the given game time on the manager's own coroutine.
    /// </summary>
    public static class NativeReply
    {
        public const float Delay = 0.1f;

        public static void After(MonoBehaviour manager, float seconds, Action reply)
        {
            manager.StartCoroutine(Deliver(seconds, reply));
        }

        private static IEnumerator Deliver(float seconds, Action reply)
        {
            yield return new WaitForSeconds(seconds);
            reply();
        }
    }
}
