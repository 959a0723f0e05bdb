/*
 * Extension helpers for Unity objects: unit directions between points, layer assignment over whole
 * hierarchies, depth-first child lookup, and coroutines that run a callback after a delay or after
 * a clip finishes. The three SetLayerRecursively overloads all end in the Transform version, which
 * converts the mask to a layer index with LayermaskToLayer.
 */
using System.Collections;
using UnityEngine;

public static class ExtensionMethods {

	#region Private Methods
	private static Vector3 GetDirection(Vector3 origin, Vector3 point)
	{
		Vector3 direction = point - origin;
		// Dividing by the magnitude gives a unit vector, so origin (0,0,0) and point (0,3,4) give
		// (0,0.6,0.8).
		Vector3 normalized = direction / direction.magnitude;
        return normalized;
	}
	#endregion

	#region Public Methods
	public static Vector3 GetDirection(this Transform origin,Transform point)
	{
		return GetDirection(origin.position,point.position);
	}

	public static Vector3 GetDirection(this Transform origin, Vector3 point)
	{
		return GetDirection(origin.position,point);
	}


    public static void SetLayerRecursively(this Transform transform, LayerMask layer)
    {
        transform.gameObject.layer = layer.LayermaskToLayer();
        // Each child is handled through the GameObject overload, which calls back into this
        // method, so the whole subtree is covered.
        foreach (Transform chield in transform)
        {
            SetLayerRecursively(chield.gameObject, layer);
        }
    }

    /// <summary>
    /// Finds in children
    /// </summary>
    public static Transform FindDeepChild(this Transform aParent, string chieldName)
    {
        // Find checks the direct children first; otherwise each child's subtree is searched
        // depth-first, and the first match is returned, or null.
        Transform result = aParent.Find(chieldName);
        if (result != null)
            return result;
        foreach (Transform child in aParent)
        {
            result = child.FindDeepChild(chieldName);
            if (result != null)
                return result;
        }
        return null;
    }

    public static void SetLayerRecursively(this MonoBehaviour monoBehaviour,LayerMask layer)
    {
        monoBehaviour.transform.SetLayerRecursively(layer);
    }

    public static Coroutine WaitSecondsCoroutine(this MonoBehaviour monoBehaviour,float time,System.Action callback)
    {
        return monoBehaviour.StartCoroutine(monoBehaviour.WaitSeconds(time,callback));
    }

    public static IEnumerator WaitSeconds(this MonoBehaviour monoBehaviour,float time,System.Action callback)
    {
        // Elapsed time is summed from scaled deltaTime one frame at a time, so the wait follows
        // Time.timeScale; a time of zero or less runs the callback without yielding.
        float elapsed = 0f;
        while(elapsed<time)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }

        if(callback!=null)
            callback();
    }

    public static Coroutine WaitSecondsRealTimeCoroutine(this MonoBehaviour monoBehaviour,float time,System.Action callback)
    {
        return monoBehaviour.StartCoroutine(monoBehaviour.WaitSecondsRealTime(time,callback));
    }

    public static IEnumerator WaitSecondsRealTime(this MonoBehaviour monoBehaviour,float time,System.Action callback)
    {
        // Unlike WaitSeconds, this waits in unscaled real time, so a zero timeScale does not stall
        // it.
        yield return new WaitForSecondsRealtime(time);

        if(callback!=null)
            callback();
    }

    public static void SetLayerRecursively(this GameObject gameObject,LayerMask layer)
    {
        gameObject.transform.SetLayerRecursively(layer);
    }

    public static IEnumerator PlayOneShot(this AudioSource origin, AudioClip audioClip, System.Action callback)
    {
        origin.clip = audioClip;
        origin.Play();
        
        // Callers must run this as a coroutine; it polls once per frame until the source stops.
        while (origin.isPlaying)
            yield return null;

        // Clearing the clip afterwards leaves the source free for the next call.
        origin.clip = null;

        if (callback != null)
            callback();
    }

    /// <summary>
    /// Mask: Delete dirt and noise from a system by removing extraneous information.
    /// Layer: Deposit or spread out (something) so as to form a layer or coating.
    /// </summary>
    public static int LayermaskToLayer(this LayerMask layerMask)
    {
        int bitmask = layerMask.value;
        int result = 0;
        // The loop counts shifts until no set bits remain, giving one past the index of the
        // highest set bit: mask 8 (binary 1000) takes four shifts and returns 3. A value of 0, or
        // a negative one, returns -1.
        while (bitmask > 0)
        {
            bitmask = bitmask >> 1;
            result++;
        }
        return result-1;
    }
	#endregion
}
