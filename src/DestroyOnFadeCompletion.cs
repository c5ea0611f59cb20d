/*
 * Destroys its object whenever FadeCompleted is called on it.
 */
using UnityEngine;

public class DestroyOnFadeCompletion : MonoBehaviour
{
    void FadeCompleted()
    {
        Destroy(gameObject);
    }
}
