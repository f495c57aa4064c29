/*
 * Forwards a call to the level manager's KnifeOnNextWave method.
 */
using UnityEngine;

public class CircleScript : MonoBehaviour
{
    public void KnifeOnNextWave()
    {
        GameManager.instance.levelManager.KnifeOnNextWave();
    }
}
