/*
 * Runs a boss round after each stage by listening to EventMaster. A completed stage starts a timed
 * chain of Invoke calls: StartBossFight, then StartFight, then DisableUIStartBattle, then
 * SpawnBoss. The chain spawns and picks a boss, shows a title screen and then the battle UI. Each
 * boss hit hides one health pip and plants a copy of the player's knife on the boss, and reaching
 * zero health runs BossDefeated, which frees the stuck knives and destroys the boss. A
 * knife-on-knife collision moves the boss and its knives to the ignore layer, and a miss moves
 * them back; while no knife has been fired, a repeating check shows a bored reaction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossFightManager : MonoBehaviour
{
	public GameObject bossKnifePrefab;

	/// <summary>
	/// Set on each knifeFiredEvent and cleared when a fight starts; it gates the boredom check.
	/// </summary>
	private bool isKnifeFired;

	[HideInInspector]
	public bool bossFightStarted;

	public BossBall bossBall;

	[Space(10f)]
	public Vector3 bossKnifeSpawnOffset;

	private BossFightUI bossFightUI;

	private BallSpecificData ballSprites;

	/// <summary>
	/// Boss hits left; loaded from ballSprites.healthCount in SpawnBoss and counted down in
	/// BossHit.
	/// </summary>
	private int healthCount;

	/// <summary>
	/// Boss knives spawned by hits in this fight, kept so the layer methods can reach them; the
	/// list is cleared on defeat.
	/// </summary>
	private List<GameObject> bossKnives;

	/// <summary>
	/// Boss IDs already fought while this component lives; only the keys are read, and every value
	/// stored is true.
	/// </summary>
	private Dictionary<int, bool> usedBallDictionary;

	private EventMaster eventMaster;

	public float waitTimeBeforeStartingFight = 3f;

	public float titleScreenTime = 3f;

	public float timeBeforeNextLevel = 0.5f;

	public float boredomWaitTime = 5f;

	private void Start()
	{
		bossFightUI = UIManager.instance.bossFightUI;
		bossKnives = new List<GameObject>();
		usedBallDictionary = new Dictionary<int, bool>();
	}

	/// <summary>
	/// Subscriptions made here are removed in OnDisable with the same handlers. The GameObject
	/// tagged GAMECONTROLLER must carry an EventMaster.
	/// </summary>
	private void OnEnable()
	{
		eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
		eventMaster.stageCompleteEvent += StartBossFight;
		eventMaster.bossBallHitEvent += BossHit;
		eventMaster.collidedWithBossKnife += KnifeCollidedWithBossKnife;
		eventMaster.ballMissedEvent += ResetLayers;
		eventMaster.knifeFiredEvent += KnifeFired;
		eventMaster.gameOverEvent += GameOver;
	}

	private void OnDisable()
	{
		eventMaster.stageCompleteEvent -= StartBossFight;
		eventMaster.bossBallHitEvent -= BossHit;
		eventMaster.collidedWithBossKnife -= KnifeCollidedWithBossKnife;
		eventMaster.ballMissedEvent -= ResetLayers;
		eventMaster.knifeFiredEvent -= KnifeFired;
		eventMaster.gameOverEvent -= GameOver;
	}

	private void GameOver()
	{
		bossFightUI.bossFightInBattleUI.gameObject.SetActive(value: false);
	}

	private void BossHit(GameObject hitObject, Vector3 hitPoint)
	{
		if (healthCount > 0)
		{
			print("healthcount" + healthCount);
			// Hides the fill of the last pip still shown: with healthCount 3 the child image of
			// element 2 is disabled and the count drops to 2.
			bossFightUI.bossHealthImages[healthCount - 1].transform.GetChild(0).GetComponent<Image>().enabled = false;
			healthCount--;
			// The boss knife spawns at the collider center's x and y with z set to 0, plus
			// bossKnifeSpawnOffset. It is parented to the boss so it turns with it, and it faces
			// the player's current up direction.
			GameObject bossKnife = Object.Instantiate(bossKnifePrefab, new Vector3(bossBall.GetCollider().bounds.center.x, bossBall.GetCollider().bounds.center.y, 0f) + bossKnifeSpawnOffset, Quaternion.identity, bossBall.transform);
			bossKnife.transform.up = GameManager.instance.player.up;
			bossKnives.Add(bossKnife);
			if (!bossKnife.activeInHierarchy)
			{
				bossKnife.SetActive(value: true);
			}
			bossKnife.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = GameManager.instance.player.GetComponent<SpriteRenderer>().sprite;
			BossContainer.instance.ShowBossSprite(bossBall.reactionSpriteImage, BOSS_Sprite_Type.SAD);
		}
		// This is not an else: the hit that takes the count from 1 to 0 also ends the fight in the
		// same call.
		if (healthCount == 0)
		{
			bossFightUI.bossFightInBattleUI.gameObject.SetActive(value: false);
			bossBall.BallSliced(bossBall.gameObject);
			BossDefeated();
		}
	}

	private void KnifeCollidedWithBossKnife()
	{
		// The switch runs 0.1 seconds later through Invoke, not inside the collision callback.
		Invoke("SetLayerToIgnore", 0.1f);
	}

	private void SetLayerToIgnore()
	{
		foreach (GameObject bossKnife in bossKnives)
		{
			// Entries can be destroyed objects, and Unity's null check covers those.
			if (bossKnife != null)
			{
				HelperClass.SetLayerTo(bossKnife, GlobalStringsContainer.IGNORECOLLISIONLayer, changeChildren: true);
			}
		}
		if (bossBall != null)
		{
			HelperClass.SetLayerTo(bossBall.gameObject, GlobalStringsContainer.IGNORECOLLISIONLayer);
		}
	}

	/// <summary>
	/// Puts boss knives and the boss back on the UI layer after a miss, undoing SetLayerToIgnore.
	/// </summary>
	private void ResetLayers()
	{
		foreach (GameObject bossKnife in bossKnives)
		{
			if (bossKnife != null)
			{
				HelperClass.SetLayerTo(bossKnife, GlobalStringsContainer.UILayer, changeChildren: true);
			}
		}
		if (bossBall != null)
		{
			HelperClass.SetLayerTo(bossBall.gameObject, GlobalStringsContainer.UILayer);
		}
	}

	private void KnifeFired()
	{
		isKnifeFired = true;
		// Firing stops the repeating boredom check for the rest of the fight.
		CancelInvoke("CheckBoredom");
	}

	private void BossDefeated()
	{
		bossFightStarted = false;
		// Only the list is cleared; the knife objects themselves are handled by the loop below and
		// by the boss's destruction.
		bossKnives.Clear();
		eventMaster.bossDefeatedEvent(bossBall.gameObject);
		// PlayerPrefManager.DefeatedBoss is raised only when that event has a listener, and
		// listeners receive the new value.
		if (eventMaster.defeatedBossCountEvent != null)
		{
			eventMaster.defeatedBossCountEvent(++PlayerPrefManager.DefeatedBoss);
		}
		bossBall.reactionSpriteImage.enabled = false;
		// Children that have a Rigidbody are the stuck knives. They become physical, get a timed
		// destroy and are unparented so they outlive the boss, which is destroyed one second
		// later. The loop runs backwards, as unparenting moves the later children down.
		for (int i = bossBall.transform.childCount - 1; i >= 0; i--)
		{
			if (bossBall.transform.GetChild(i).GetComponent<Rigidbody>())
			{
				bossBall.transform.GetChild(i).GetComponent<Rigidbody>().isKinematic = false;
				bossBall.transform.GetChild(i).GetComponent<DestroyGameObjectAfterTime>().enabled = true;
				bossBall.transform.GetChild(i).parent = null;
			}
		}
		foreach (Image bossHealthImage in bossFightUI.bossHealthImages)
		{
			bossHealthImage.gameObject.SetActive(value: false);
		}
		Object.Destroy(bossBall.gameObject, 1f);
		CustomAdsManager.ShowGPEndAd();
	}

	private void StartBossFight()
	{
		// With default timings, waitTimeBeforeStartingFight (3 s) leads to StartFight and
		// titleScreenTime (3 s) to DisableUIStartBattle, so the battle UI appears 6 seconds after
		// the stage ends.
		bossFightStarted = true;
		isKnifeFired = false;
		Invoke("StartFight", waitTimeBeforeStartingFight);
	}

	private void StartFight()
	{
		// Re-read from UIManager at each fight instead of relying only on the value cached in
		// Start.
		bossFightUI = UIManager.instance.bossFightUI;
		foreach (Image bossHealthImage in bossFightUI.bossHealthImages)
		{
			bossHealthImage.transform.GetChild(0).GetComponent<Image>().enabled = true;
		}
		Vector3 position = GameManager.instance.ballRotateAroundTarget.position;
		Vector3 spawnPosition = HelperClass.RandomCircle(position, GameManager.instance.levelManager.levelInfo.circleRadius);
		// Replaces the bossBall field with a new instance under the level's balls parent. The
		// position comes from RandomCircle, using the rotate target and the level's circle radius.
		bossBall = Object.Instantiate(GameManager.instance.bossBallPrefabCopy, spawnPosition, Quaternion.identity, GameManager.instance.levelManager.levelInfo.ballsParent);
		// Game sprites stay hidden through the title screen and are shown again in SpawnBoss.
		UIManager.instance.panelsUI.gameSpritesObject.SetActive(value: false);
		// While the claim-reward button is interactable, or no boss is left locked, an already
		// unlocked boss is used, and the used-boss check below is skipped.
		if (BossSelection.instance.claimRewardButton.interactable || BossContainer.instance.GetAllLockedBossesCount() == 0)
		{
			BossItemData alreadyUnlockedBoss = BossContainer.instance.GetAlreadyUnlockedBoss();
			ballSprites = alreadyUnlockedBoss.ballSpecificData;
			bossBall.ballID = alreadyUnlockedBoss.ballSpecificData.ballID;
			bossBall.bossItemData = alreadyUnlockedBoss;
		}
		else
		{
			bool bossChosen = false;
			// Keeps drawing until a boss not used earlier in this session comes up, or any once
			// every locked boss has been used.
			while (!bossChosen)
			{
				BossItemData randomBoss = BossContainer.instance.GetRandomBoss();
				ballSprites = randomBoss.ballSpecificData;
				bossBall.ballID = randomBoss.ballSpecificData.ballID;
				bossBall.bossItemData = randomBoss;
				// A draw is retried only when its ID was used and some locked boss still has an
				// unused ID; once all are used, the first draw is kept.
				if (usedBallDictionary.ContainsKey(ballSprites.ballID) && BossContainer.instance.GetAllLockedBosses().Exists(boss => !usedBallDictionary.ContainsKey(boss.ballSpecificData.ballID)))
				{
					continue;
				}
				bossChosen = true;
			}
		}
		// Both paths record the boss, so a reward boss also counts as used for later draws.
		if (!usedBallDictionary.ContainsKey(bossBall.ballID))
		{
			usedBallDictionary.Add(bossBall.ballID, value: true);
		}
		bossBall.SetBallSprite(ballSprites);
		bossFightUI.bossCategoryText.text = bossBall.bossItemData.bossType.ToString();
		// Only a non-zero bossType recolors and shows the category text; a value outside the four
		// cases keeps its current color.
		if (bossBall.bossItemData.bossType != 0)
		{
			switch (bossBall.bossItemData.bossType)
			{
			case BossSelectionType.COMMON:
				bossFightUI.bossCategoryText.color = BossSelection.instance.commonKnifeColor;
				break;
			case BossSelectionType.EPIC:
				bossFightUI.bossCategoryText.color = BossSelection.instance.epicKnifeColor;
				break;
			case BossSelectionType.RARE:
				bossFightUI.bossCategoryText.color = BossSelection.instance.rareKnifeColor;
				break;
			case BossSelectionType.SECRET:
				bossFightUI.bossCategoryText.color = BossSelection.instance.secretKnifeColor;
				break;
			}
			bossFightUI.bossCategoryText.gameObject.SetActive(value: true);
		}
		bossFightUI.bossFightBeforeBattleUI.gameObject.SetActive(value: true);
		bossFightUI.bossFightImage.sprite = ballSprites.fullBallSprite;
		bossFightUI.playerFightImage.sprite = GameManager.instance.player.GetComponent<SpriteRenderer>().sprite;
		bossFightUI.bossNameTextBeforeFight.text = ballSprites.ballName;
		Invoke("DisableUIStartBattle", titleScreenTime);
	}

	private void DisableUIStartBattle()
	{
		bossFightUI.bossNameTextDuringFight.text = ballSprites.ballName;
		bossFightUI.bossFightBeforeBattleUI.gameObject.SetActive(value: false);
		bossFightUI.bossFightInBattleUI.gameObject.SetActive(value: true);
		SpawnBoss();
		// The boredom check starts 5 seconds in and repeats every boredomWaitTime seconds.
		// KnifeFired cancels it, and a knife fired before this point keeps it from starting.
		if (!isKnifeFired)
		{
			InvokeRepeating("CheckBoredom", 5f, boredomWaitTime);
		}
	}

	private void CheckBoredom()
	{
		if (!isKnifeFired)
		{
			BossContainer.instance.ShowBossSprite(bossBall.reactionSpriteImage, BOSS_Sprite_Type.BORED);
		}
	}

	private void SpawnBoss()
	{
		// The event is optional and is raised before health and ball state are set.
		if (eventMaster.bossFightStartedEvent != null)
		{
			eventMaster.bossFightStartedEvent();
		}
		UIManager.instance.panelsUI.gameSpritesObject.SetActive(value: true);
		healthCount = ballSprites.healthCount;
		print("oninitialize" + healthCount);
		foreach (Image bossHealthImage in bossFightUI.bossHealthImages)
		{
			bossHealthImage.gameObject.SetActive(value: false);
		}
		// Shows the first healthCount pips, so a boss's healthCount must not exceed the number of
		// bossHealthImages.
		for (int i = 0; i < ballSprites.healthCount; i++)
		{
			bossFightUI.bossHealthImages[i].gameObject.SetActive(value: true);
		}
		GameManager.instance.levelManager.levelInfo.ball.SetBallSprite(ballSprites);
		// The wave's remaining ball count is reset to the full length of its ballIDS.
		GameManager.instance.levelManager.levelInfo.currentWave.remainingBalls = GameManager.instance.levelManager.levelInfo.currentWave.ballIDS.Length;
	}
}
