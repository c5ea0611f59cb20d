/*
 * Start runs as a coroutine, destroying the object waitTime seconds after it begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    public float waitTime;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(gameObject);
    }
}
