/*
 * A Level holds an array of wave lists; each Wave lists ball IDs and a remaining-ball counter.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelWaves
{
    public List<Wave> waves;
}

public class Wave : MonoBehaviour
{
    public int[] ballIDS;
    public int remainingBalls = 0;

}

public class Level : MonoBehaviour
{
    public LevelWaves[] levelWaves;

}
