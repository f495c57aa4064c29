/*
 * When this component is disabled, it also deactivates objectToDisable, if one is assigned.
 */
using UnityEngine;

public class DisableObjectOnDisable : MonoBehaviour
{
    public GameObject objectToDisable;
    
    void OnDisable ()
    {
        if(objectToDisable != null)
        {
            objectToDisable.SetActive(false);
        }
    }
}
