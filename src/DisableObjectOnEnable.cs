/*
 * Deactivates objectToDisable whenever this component is enabled; the field must be assigned.
 */
using UnityEngine;

public class DisableObjectOnEnable : MonoBehaviour
{
    public GameObject objectToDisable;
    
    void OnEnable ()
    {
        objectToDisable.SetActive(false);
	}
}
