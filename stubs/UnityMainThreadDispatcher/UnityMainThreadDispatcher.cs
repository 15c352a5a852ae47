// Stand-in for UnityMainThreadDispatcher: runs queued work as coroutines from the scene's Update.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queues coroutine starts under a lock and starts them all on the next Update.
/// </summary>
public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static UnityMainThreadDispatcher instance;
    private readonly Queue<Action> executionQueue = new Queue<Action>();

    public static UnityMainThreadDispatcher Instance()
    {
        if (instance == null)
            throw new Exception("UnityMainThreadDispatcher: there is none in the scene; add it to a GameObject of the scene.");
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    public void Enqueue(IEnumerator action)
    {
        lock (executionQueue)
        {
            executionQueue.Enqueue(() => StartCoroutine(action));
        }
    }

    private void Update()
    {
        lock (executionQueue)
        {
            while (executionQueue.Count > 0)
                executionQueue.Dequeue().Invoke();
        }
    }
}
