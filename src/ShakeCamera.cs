/*
 * Shakes the object while a streak is active: the DOTweenAnimation restarts when isStreakOnEvent
 * reports true and pauses when it reports false.
 */
using DG.Tweening;
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
    private DOTweenAnimation dOTweenAnimation;
    private EventMaster eventMaster;

    private void Awake()
    {
        dOTweenAnimation = GetComponent<DOTweenAnimation>();
    }

    /// <summary>
    /// Subclasses that override OnEnable or OnDisable have to call the base method to keep the
    /// subscription and its removal paired.
    /// </summary>
    protected virtual void OnEnable()
    {
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
        eventMaster.isStreakOnEvent += ShakeCameraObject;
    }

    protected virtual void OnDisable()
    {
        eventMaster.isStreakOnEvent -= ShakeCameraObject;
    }

    private void ShakeCameraObject(bool enabled)
    {
        if (enabled)
        {
            dOTweenAnimation.DORestart();
        }
        else
        {
            // Pausing leaves the object where the tween stopped; the next streak restarts the
            // animation from its beginning.
            dOTweenAnimation.DOPause();
        }
    }
}
