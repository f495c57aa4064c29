/*
 * Activates objectToEnable whenever this component is enabled; the field must be assigned.
 */
using UnityEngine;

public class EnableObjectOnEnable : MonoBehaviour
{
    public GameObject objectToEnable;
    
    void OnEnable ()
    {
        objectToEnable.SetActive(true);
	}
}
