/*
 * Runs coroutines on one hidden MonoBehaviour that the constructor creates and keeps across scene
 * loads, so callers that are not components can start, delay and repeat work. Each public method
 * passes straight to the nested CoroutineMono, which starts the matching iterator. It returns the
 * Coroutine handle that StopDoAction later takes back. Frame waits count end-of-frame yields, and
 * time waits use WaitForSeconds, so they follow scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TinaX;

public class CoroutineManager : ICoroutineManager
{
    private CoroutineMono mono;

    public CoroutineManager()
    {
        mono = new GameObject("CoroutineManager").DontDestroy().AddComponent<CoroutineMono>();
    }

    public Coroutine DoAction(IEnumerator routine)
    {
        return mono.DoAction(routine);
    }

    public void StopAll()
    {
        mono.StopAll();
    }

    public void StopDoAction(Coroutine coroutine)
    {
        mono.StopDoAction(coroutine);
    }

    public Coroutine WaitFrameDoAction(UnityAction action)
    {
        return mono.WaitFrameDoAction(action);
    }

    public Coroutine WaitFrameDoAction(UnityAction action, int frame)
    {
        return mono.WaitFrameDoAction( action, frame);
    }

    public Coroutine WaitFrameRunAction(UnityAction action, int frame, int repeatRate)
    {
        return mono.WaitFrameRunAction(action, frame, repeatRate);
    }

    public Coroutine WaitTimeDoAction(UnityAction action, float time)
    {
        return mono.WaitTimeDoAction(action, time);
    }

    public Coroutine WaitTimeRunAction(UnityAction action, float time, float repeatRate)
    {
        return mono.WaitTimeRunAction(action, time, repeatRate);
    }

    public class CoroutineMono : MonoBehaviour
    {
        /// <summary>
        /// Reused by every frame-counting coroutine here instead of allocating one per yield.
        /// </summary>
        WaitForEndOfFrame aframe = new WaitForEndOfFrame();

        public void StopAll()
        {
            // Stops every routine started through this manager, including other callers' routines,
            // since all of them share this one component.
            StopAllCoroutines();
        }

        public void StopDoAction(Coroutine coroutine)
        {
            StopCoroutine(coroutine);
        }

        public Coroutine DoAction(IEnumerator action)
        {
            return StartCoroutine(action);
        }

        public Coroutine WaitFrameDoAction(UnityAction action)
        {
            return StartCoroutine(YieldFrameDoAction(action, 1));
        }

        public Coroutine WaitFrameDoAction(UnityAction action, int frame)
        {
            return StartCoroutine(YieldFrameDoAction(action, frame));
        }

        public Coroutine WaitFrameRunAction(UnityAction action, int frame, int repeatRate)
        {
            return StartCoroutine(YieldFrameRunAction(action, frame, repeatRate));
        }

        public Coroutine WaitTimeDoAction(UnityAction action, float time)
        {
            return StartCoroutine(YieldTimeDoAction(action, time));
        }

        public Coroutine WaitTimeRunAction(UnityAction action, float time, float repeatRate)
        {
            return StartCoroutine(YieldTimeRunAction(action, time, repeatRate));
        }

        #region 私有方法
        /// <summary>
        /// A frame of 0 or less runs the action at once, inside StartCoroutine; frame 1 runs it at
        /// the end of the current frame and frame 2 at the end of the next.
        /// </summary>
        private IEnumerator YieldFrameDoAction(UnityAction action, int frame)
        {
            for (int i = 0; i < frame; i++)
                yield return aframe;
            action();
        }

        private IEnumerator YieldFrameRunAction(UnityAction action, int frame, int repeatRate)
        {
            for (int i = 0; i < frame; i++)
                yield return aframe;
            // Runs until stopped through StopDoAction or StopAll; repeatRate 0 or less repeats
            // every frame.
            while (true)
            {
                action();
                // Example: frame 2 and repeatRate 3 run the action at the end of the second frame
                // and then at the end of every third frame after that.
                for (int i = 0; i < Mathf.Max(1, repeatRate); i++)
                    yield return aframe;
            }
        }

        private IEnumerator YieldTimeDoAction(UnityAction action, float time)
        {
            // Even a time of 0 waits for a later frame before the action runs, unlike a frame
            // count of 0.
            yield return new WaitForSeconds(time);
            action();
        }

        /// <summary>
        /// Like the frame version, this loops until stopped. A repeatRate of 0 still waits at least
        /// one frame between runs, because yielding any WaitForSeconds suspends the coroutine.
        /// </summary>
        private IEnumerator YieldTimeRunAction(UnityAction action, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                action();
                yield return new WaitForSeconds(repeatRate);
            }

        }
        #endregion
    }
}
