/*
 * Records local position and rotation on Awake and restores both when disabled, so each re-enable
 * starts from the original pose.
 */
using UnityEngine;

public class ResetPositionOnDisable : MonoBehaviour
{
    private Vector3 startingPosition;
    private Quaternion startingRotation;

    void Awake()
    {
        startingPosition = this.transform.localPosition;
        startingRotation = this.transform.localRotation;
    }

    private void OnDisable()
    {
        this.transform.localPosition = startingPosition;
        this.transform.localRotation = startingRotation;
    }
}
