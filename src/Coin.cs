/*
 * Plays a coin pickup effect. Each enable shows the sprite and restarts the DOTweenPath. When the
 * path completes, a coroutine moves the coin toward EconomyManager's coin target, then hides it,
 * puts it back at its Awake position and deactivates it, ready to be enabled again.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Coin : MonoBehaviour
{
    private DOTweenPath doTweenPath;
    private Vector3 startingPosition;
    private Transform coinTransform;
    private SpriteRenderer spriteRenderer;
    public float stoppingDistance = 0.2f;
    public float moveSpeed = 5f;

    private void Awake()
    {
        doTweenPath = GetComponent<DOTweenPath>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        startingPosition = transform.position;
    }

    private void OnEnable()
    {
        spriteRenderer.enabled = true;
        doTweenPath.DORestart();
    }

    private void Start()
    {
        // Start runs once, after the first OnEnable, so the completion listener is added only
        // once, however often the coin is reused.
        coinTransform = EconomyManager.instance.coinsData.coinTargetTransform;
        doTweenPath.onComplete.AddListener(GoingDownTweenComplete);
    }

    private void GoingDownTweenComplete()
    {
        StartCoroutine(MoveToCoinPosition());
    }

    IEnumerator MoveToCoinPosition()
    {
        while (Vector3.Distance(transform.position, coinTransform.position) > stoppingDistance)
        {
            // Each frame covers a fraction of the remaining distance: at moveSpeed 5 and 0.016 s
            // per frame that is about 8%. The coin slows as it approaches and stops once it is
            // within stoppingDistance.
            transform.position = Vector3.Lerp(transform.position, coinTransform.position, Time.deltaTime * moveSpeed);
            yield return null;
        }

        GetComponent<SpriteRenderer>().enabled = false;
        transform.position = startingPosition;
        gameObject.SetActive(false);
    }
}
