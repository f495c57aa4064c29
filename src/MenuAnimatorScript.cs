/*
 * Slides the menu object sideways to preset x positions from positionData, showing the player's
 * knife sprite only at index 1. It shows the main menu ad on Start and sets the knife to its
 * main-menu scale on enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuAnimatorScript : MonoBehaviour
{
    public float lerpTime = 1;
    public List<float> positionData;
    private SpriteRenderer playerSpriteRenderer;

    void Start()
    {
        CustomAdsManager.ShowMainMenuAd();
    }
    private void OnEnable()
    {
        playerSpriteRenderer = GameManager.instance.player.GetComponent<SpriteRenderer>();
        GameManager.instance.player.GetComponent<Knife>().SetMainMenuScale();
    }

    public void LerpToPosition(int index)
    {
        if (!this.gameObject.activeInHierarchy)
            this.gameObject.SetActive(true);

        if (index == 1)
            playerSpriteRenderer.enabled = true;
        else
            playerSpriteRenderer.enabled = false;

        StartCoroutine(LerpRoutine(index));
    }

    IEnumerator LerpRoutine(int index)
    {
        float elapsedTime = 0;

        while (elapsedTime < lerpTime)
        {
            elapsedTime += Time.deltaTime;

            // Each frame lerps from the current position rather than the start, so the movement
            // eases out; with lerpTime 1, at elapsed 0.5 it covers half the remaining distance,
            // and it lands exactly on the target once elapsed reaches 1.
            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, new Vector3(positionData[index], this.transform.localPosition.y, this.transform.localPosition.z), (elapsedTime / lerpTime));
            yield return null;
        }
    }

}
