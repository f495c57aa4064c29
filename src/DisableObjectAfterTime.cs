/*
 * Deactivates its GameObject disableTime seconds after each enable; enabling again stops the
 * pending wait and starts a fresh one.
 */
using System.Collections;
using UnityEngine;

public class DisableObjectAfterTime : MonoBehaviour
{
    public float disableTime = 3f;
    
    void OnEnable ()
    {
        StopAllCoroutines();
        StartCoroutine("DisableGameObject");
	}
	
	IEnumerator DisableGameObject()
    {
        yield return new WaitForSeconds(disableTime);
        gameObject.SetActive(false);
    }
}
