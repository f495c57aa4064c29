/*
 * Remembers the panel's local position on Awake and, when disabled, restores it and turns off its
 * Animator; SetTimeScaleToZero pauses all game time globally.
 */
using DG.Tweening;
using UnityEngine;

public class PanelAnimation : MonoBehaviour
{
	Vector3 startingPosition;
	public GameObject particlesToEnableAfterAnimation;

	void Awake()
	{
		startingPosition = this.transform.localPosition;
	}

	public void SetTimeScaleToZero()
    {
		Time.timeScale = 0f;
    }

	public void EnableParticles()
    {
		particlesToEnableAfterAnimation.SetActive(true);
    }

    private void OnDisable()
    {
		this.transform.localPosition = startingPosition;
		GetComponent<Animator>().enabled = false;
	}
}
