/*
 * Replays the sibling DOTweenAnimation from its beginning every time the object is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class RestartAnimationOnEnable : MonoBehaviour
{
    private DOTweenAnimation dOTweenAnimation;

    void Awake()
    {
        dOTweenAnimation = GetComponent<DOTweenAnimation>();
    }

    private void OnEnable()
    {
        dOTweenAnimation.DORestart();
    }
}
