/*
 * Tracks the player's coins. Defeating a boss grants a random 10 to 60 coins, which are added to
 * coinsData and to the stored total in PlayerPrefManager. The new total is shown in the overlay
 * text with a tween and announced through coinCollectedEvent. AddToCoins needs Start to have run
 * first, since Start looks up that text and tween.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class EconomyManager : MonoBehaviour
{
    private EventMaster eventMaster;

    public static EconomyManager instance;

    public CoinsData coinsData;

    Text coinsText;

    DOTweenAnimation coinsTween;

    private void OnEnable()
    {
        
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
        eventMaster.bossDefeatedEvent += AddCoinsAfterBossDefeat;
    }

    private void OnDisable()
    {
        eventMaster.bossDefeatedEvent -= AddCoinsAfterBossDefeat;
    }

    /// <summary>
    /// When the defeated object has a Ball, the coin effect's parent moves to that ball's slice
    /// text; the integer Random.Range excludes its upper bound, so 61 gives at most 60.
    /// </summary>
    void AddCoinsAfterBossDefeat(GameObject bossBall)
    {
        if (bossBall.GetComponent<Ball>())
        {
            coinsData.coinsParentTransform.position = bossBall.GetComponent<Ball>().ballSliceTextTransform.position;
        }
        AddToCoins(UnityEngine.Random.Range(10,61));
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        coinsText = UIManager.instance.overLayUI.coinsText;
        coinsText.text = PlayerPrefManager.Coins.ToString();
        coinsTween = coinsText.GetComponent<DOTweenAnimation>();
    }

    public void AddToCoins(int coinsToAdd)
    {
        coinsData.AddToCoins(coinsToAdd);
        PlayerPrefManager.Coins += coinsToAdd;
        coinsText.text = PlayerPrefManager.Coins.ToString();
        coinsTween.DOPlay();
        // The null check skips the call when nothing has subscribed.
        if(eventMaster.coinCollectedEvent != null)
        {
            eventMaster.coinCollectedEvent(coinsToAdd);
        }
    }

    public void UpdateCoinsText()
    {
        coinsText.text = PlayerPrefManager.Coins.ToString();
    }
	
}
