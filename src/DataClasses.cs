/*
 * Serializable data holders; CoinsData switches on coin objects from coinsList to show a coin
 * gain.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DataClasses
{
    public KnifeContainer knifeContainer;

    public TaskContainer taskContainer;

    public BossContainer bossContainer;
}

[System.Serializable]
public class DataTest
{
    public List<int> intss;

    public string name = "Name";

    public int id = 2;
}

[System.Serializable]
public class CoinsData
{
    public Transform coinTargetTransform;

    public Transform coinsParentTransform;

    public List<Transform> coinsList;

    public void AddToCoins(int coinsToAdd)
    {
        // Negative amounts show nothing. Up to 15 coins activate the first coinsToAdd entries, so
        // 7 activates entries 0 to 6, and the list must hold that many. More than 15 activates
        // every entry, and null entries are skipped either way.
        if (coinsToAdd < 0)
        {
            return;
        }
        if (coinsToAdd <= 15)
        {
            for (int i = 0; i < coinsToAdd; i++)
            {
                if (coinsList[i] != null)
                {
                    coinsList[i].gameObject.SetActive(value: true);
                }
            }
        }
        else if (coinsToAdd > 15)
        {
            for (int j = 0; j < coinsList.Count; j++)
            {
                if (coinsList[j] != null)
                {
                    coinsList[j].gameObject.SetActive(value: true);
                }
            }
        }
    }
}
