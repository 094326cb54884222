/*
 * Runs coroutines queued from plain classes on one hidden MonoBehaviour that survives scene loads.
 * InitTeldatiaThread must be called before Start or StartOneByOne, because it creates the queues.
 * Each Update starts every routine queued with Start, and starts the next one-by-one routine only
 * after the previous one has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeldatiaThread : MonoBehaviour
{
    private static GameObject m_threadGameObject;
    private static Queue mRequestQueue;
    private static Queue mRequestQueue_OneByOne;
    private bool m_isExcuting;

    public static void InitTeldatiaThread()
    {
        // Once initialized, repeated calls create nothing more.
        if (mRequestQueue != null)
            return;

        m_threadGameObject = new GameObject(typeof(TeldatiaThread).Name);
        m_threadGameObject.AddComponent<TeldatiaThread>();
        mRequestQueue = new Queue();
        mRequestQueue_OneByOne = new Queue();
        DontDestroyOnLoad(m_threadGameObject);
    }

    public static void Start(IEnumerator iRoutine)
    {
        mRequestQueue.Enqueue(iRoutine);
    }

    public static void StartOneByOne(IEnumerator iRoutine)
    {
        mRequestQueue_OneByOne.Enqueue(iRoutine);
    }

    void Update()
    {
        // Every pending routine starts in the frame it is seen, in queue order, and then all of
        // them run side by side.
        while (mRequestQueue.Count != 0)
        {
            var iRoutine = mRequestQueue.Dequeue() as IEnumerator;
            if (iRoutine != null)
            {
                StartCoroutine(iRoutine);
            }
        }

        // m_isExcuting stays true until the started routine has run to its end, which keeps
        // one-by-one routines strictly sequential.
        if (mRequestQueue_OneByOne.Count != 0 && m_isExcuting == false)
        {
            StartCoroutine(StartOneByOneExcution());
        }
    }

    private IEnumerator StartOneByOneExcution()
    {
        m_isExcuting = true;

        if (mRequestQueue_OneByOne.Count != 0)
        {
            var iRoutine = mRequestQueue_OneByOne.Dequeue() as IEnumerator;
            if (iRoutine != null)
            {
                yield return StartCoroutine(iRoutine);
            }
        }

        m_isExcuting = false;
    }
}
