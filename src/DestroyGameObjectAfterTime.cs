/*
 * Destroys the GameObject it is attached to four seconds after Start runs.
 */
using UnityEngine;

public class DestroyGameObjectAfterTime : MonoBehaviour
{
    float destructionTime = 4f;

    void Start()
    {
        Invoke("DestroyObject", destructionTime);
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }
}
