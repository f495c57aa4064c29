/*
 * Records local scale and rotation on Awake and restores both when disabled, undoing any scaling
 * or rotation applied meanwhile.
 */
using UnityEngine;

public class ResetScaleOnDisable : MonoBehaviour
{
    private Vector3 startingScale;
    private Quaternion startingRotation;

    void Awake()
    {
        startingScale = this.transform.localScale;
        startingRotation = this.transform.localRotation;
    }

    private void OnDisable()
    {
        this.transform.localScale = startingScale;
        this.transform.localRotation = startingRotation;
    }
}
