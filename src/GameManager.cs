/*
 * Holds the scene-wide references as a static singleton and reacts to EventMaster events for the
 * main game loop. Wave and stage completions raise knife and ball speed, and stage completion
 * writes the streak score to the UI. A failed level goes through a rate-us check and revive offers
 * before the level-failed panel. A defeated boss leads to the next level three seconds later
 * through LoadNextLevel and Next. The public methods serve buttons for starting, restarting,
 * reviving, going home and moving on, and rely on PlayerData for the player's pose and sprite.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	public LevelManager levelManager;

	public BossFightManager bossFightManager;

	public StreakScript streakScript;

	public Camera mainCamera;

	[HideInInspector]
	public PlayerData playerData;

	public Transform player;

	public Transform ballRotateAroundTarget;

	public Ball ballPrefab;

	public BossBall bossBallPrefabCopy;

	public float knifeSpeed = 110f;

	public float ballSpeed = 60f;

	public float knifeLevelSpeedMultiplier = 10f;

	public float ballLevelSpeedMultiplier = 5f;

	private int score;

	private int rewardedVideoCount;

	private int spendCoinsCount;

	private int rateUsCount;

	private EventMaster eventMaster;

	private void Awake()
	{
		// Only the first GameManager becomes instance; a later one still runs the rest of Awake
		// but isn't reachable through instance.
		if (instance == null)
		{
			instance = this;
		}
		// SetPlayer records the player's pose now, and every later ResetPlayerPosition returns to
		// it.
		if (player != null)
		{
			playerData.SetPlayer(player);
		}
		rewardedVideoCount = 0;
		spendCoinsCount = 0;
		rateUsCount = 0;
	}

	private void Start()
	{
		AdsPlugin.Instance.showBannerAd();
	}

	private void OnEnable()
	{
		eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
		eventMaster.ballSlicedEvent += BallSliced;
		eventMaster.ballMissedEvent += BallMissed;
		eventMaster.ballHItSuccessfull += HitSuccessfull;
		eventMaster.bossDefeatedEvent += BossDefeated;
		eventMaster.bossBallHitEvent += BossHit;
		eventMaster.waveCompleteEvent += WaveComplete;
		eventMaster.stageCompleteEvent += StageComplete;
		eventMaster.levelFailedEvent += GameOver;
	}

	private void OnDisable()
	{
		eventMaster.ballSlicedEvent -= BallSliced;
		eventMaster.ballMissedEvent -= BallMissed;
		eventMaster.ballHItSuccessfull -= HitSuccessfull;
		eventMaster.bossDefeatedEvent -= BossDefeated;
		eventMaster.bossBallHitEvent -= BossHit;
		eventMaster.waveCompleteEvent -= WaveComplete;
		eventMaster.stageCompleteEvent -= StageComplete;
		eventMaster.levelFailedEvent -= GameOver;
	}

	private void BallSliced(GameObject slicedBall)
	{
	}

	private void BallMissed()
	{
		playerData.ResetPlayerPosition();
	}

	private void HitSuccessfull()
	{
		playerData.ResetPlayerPosition();
	}

	private void WaveComplete()
	{
		// A wave adds half of each multiplier: with defaults, knifeSpeed goes from 110 to 115 and
		// ballSpeed from 60 to 62.5.
		knifeSpeed += knifeLevelSpeedMultiplier / 2f;
		ballSpeed += ballLevelSpeedMultiplier / 2f;
	}

	private void StageComplete()
	{
		// A stage adds the full multipliers (110 to 120 and 60 to 65 with defaults), and the score
		// is the current streak count.
		UpdateScore(streakScript.streakCounter);
		knifeSpeed += knifeLevelSpeedMultiplier;
		ballSpeed += ballLevelSpeedMultiplier;
		Invoke("ResetPosition", 3f);
	}

	private void ResetPosition()
	{
		ResetPlayerPosition();
	}

	private void UpdateScore(int newScore)
	{
		// A tie with the stored high score also counts and raises highScoreEvent.
		if (newScore >= PlayerPrefManager.HighScore)
		{
			if (eventMaster.highScoreEvent != null)
			{
				eventMaster.highScoreEvent(newScore);
			}
			PlayerPrefManager.HighScore = newScore;
			UIManager.instance.streakUI.highScoreText.text = newScore.ToString();
		}
		UIManager.instance.streakUI.streakCounterText.text = newScore.ToString();
		UIManager.instance.panelsUI.currentScoreText.text = newScore.ToString();
		UIManager.instance.panelsUI.levelCompleteScoreText.text = "SCORE " + newScore.ToString();
		UIManager.instance.panelsUI.levelCompleteStageText.text = "STAGE " + levelManager.levelInfo.levelNumber.ToString();
		UIManager.instance.panelsUI.levelNumberText.text = "STAGE " + levelManager.levelInfo.levelNumber.ToString();
		UIManager.instance.panelsUI.revivePanelScoreText.text = streakScript.streakCounter.ToString();
	}

	private void ResetPlayerPosition()
	{
		playerData.ResetPlayerPosition();
	}

	private void GameOver()
	{
		UIManager.instance.streakUI.streakBG.gameObject.SetActive(value: false);
		// Every fourth failure freezes time and shows the rate-us panel instead of the game-over
		// flow; that path doesn't call UpdateGameOverPanels from here.
		rateUsCount++;
		if (rateUsCount == 4)
		{
			Time.timeScale = 0f;
			UIManager.instance.panelsUI.rateUsPanel.SetActive(value: true);
			rateUsCount = 0;
		}
		else
		{
			UpdateGameOverPanels();
		}
	}

	public void UpdateGameOverPanels()
	{
		Time.timeScale = 1f;
		UIManager.instance.panelsUI.panelAnimator.enabled = true;
		UpdateScore(streakScript.streakCounter);
		// Revive offers come every second time their branch is reached. With a rewarded video
		// loaded, the 2nd, 4th and later such failures show the video revive panel; otherwise,
		// with at least 50 coins, spendCoinsCount does the same for the coin offer. Each counter
		// moves only in its own branch, and all other failures go straight to the game-over panel.
		if (CustomAdsManager.isRewardedVideoLoaded())
		{
			rewardedVideoCount++;
			if (rewardedVideoCount == 2)
			{
				player.GetComponent<SpriteRenderer>().enabled = false;
				UIManager.instance.panelsUI.victoryParticles.SetActive(value: false);
				UIManager.instance.panelsUI.revivePanel.SetActive(value: true);
				rewardedVideoCount = 0;
			}
			else
			{
				ShowGameOverPanel();
			}
		}
		else if (PlayerPrefManager.Coins >= 50)
		{
			spendCoinsCount++;
			if (spendCoinsCount == 2)
			{
				player.GetComponent<SpriteRenderer>().enabled = false;
				UIManager.instance.panelsUI.victoryParticles.SetActive(value: false);
				UIManager.instance.panelsUI.rewardedHeaderText.text = "Get another chance?";
				UIManager.instance.panelsUI.rewardedPanelInfoText.text = "Spend 50 coins to get another chance";
				UIManager.instance.panelsUI.rewardedButtonObject.SetActive(value: false);
				UIManager.instance.panelsUI.coinButtonObject.SetActive(value: true);
				UIManager.instance.panelsUI.revivePanel.SetActive(value: true);
				spendCoinsCount = 0;
			}
			else
			{
				ShowGameOverPanel();
			}
		}
		else
		{
			ShowGameOverPanel();
		}
	}

	public void ShowGameOverPanel()
	{
		Time.timeScale = 1f;
		LevelFailedAfterRateUs();
	}

	/// <summary>
	/// Raises gameOverEvent, marks the level failed and clears the wave and complete flags. It then
	/// hides gameplay and any open revive panel before showing the failed panel.
	/// </summary>
	private void LevelFailedAfterRateUs()
	{
		if (eventMaster.gameOverEvent != null)
		{
			eventMaster.gameOverEvent();
		}
		levelManager.levelInfo.isLevelFailed = true;
		levelManager.levelInfo.isWaveComplete = false;
		levelManager.levelInfo.isLevelComplete = false;
		UIManager.instance.panelsUI.gameplayObjects.SetActive(value: false);
		playerData.EnablePlayerSprite(enable: false);
		if (UIManager.instance.panelsUI.revivePanel.activeInHierarchy)
		{
			UIManager.instance.panelsUI.revivePanel.SetActive(value: false);
		}
		UIManager.instance.panelsUI.panelAnimator.enabled = true;
		UIManager.instance.panelsUI.levelFailedPanel.SetActive(value: true);
		CustomAdsManager.ShowGPEndAd();
	}

	public void ContinueFromSameLevel(string buttonName)
	{
		// Button names other than WatchVideo and SpendCoins do nothing; coins are deducted only
		// when at least 50 are held.
		switch (buttonName)
		{
		case "WatchVideo":
			CustomAdsManager.ShowRewardedVideo();
			Revive();
			break;
		case "SpendCoins":
			if (PlayerPrefManager.Coins >= 50)
			{
				PlayerPrefManager.Coins -= 50;
				EconomyManager.instance.UpdateCoinsText();
			}
			Revive();
			break;
		}
	}

	/// <summary>
	/// Clears every level flag and restores three lives, with isLevelStarted false so the level
	/// counts as not yet started.
	/// </summary>
	private void Revive()
	{
		playerData.ResetPlayerPosition();
		UIManager.instance.levelUI.EnableLevelUI(enable: true);
		UIManager.instance.panelsUI.victoryParticles.SetActive(value: false);
		UIManager.instance.panelsUI.revivePanel.SetActive(value: false);
		player.GetComponent<Knife>().canFire = true;
		player.GetComponent<SpriteRenderer>().enabled = true;
		UIManager.instance.panelsUI.gameplayObjects.SetActive(value: true);
		levelManager.levelInfo.isLevelFailed = false;
		levelManager.levelInfo.isLevelComplete = false;
		levelManager.levelInfo.isWaveComplete = false;
		levelManager.levelInfo.isLevelStarted = false;
		levelManager.levelInfo.totalLives = 3;
	}

	private void BossDefeated(GameObject bossBall)
	{
		playerData.EnablePlayerSprite(enable: false);
		UIManager.instance.panelsUI.panelAnimator.enabled = true;
		UIManager.instance.panelsUI.victoryParticles.SetActive(value: true);
		UIManager.instance.panelsUI.levelCompletePanel.SetActive(value: true);
		// The completion panel stays up 3 seconds before LoadNextLevel restores gameplay and calls
		// Next.
		Invoke("LoadNextLevel", 3f);
	}

	private void LoadNextLevel()
	{
		UIManager.instance.panelsUI.gameplayObjects.SetActive(value: true);
		playerData.EnablePlayerSprite(enable: true);
		Next();
	}

	private void BossHit(GameObject hitObject, Vector3 hitPoint)
	{
	}

	public void Restart()
	{
		// Does nothing unless the level failed; canFire is set false here and back to true by
		// StartGame.
		if (levelManager.levelInfo.isLevelFailed)
		{
			Time.timeScale = 1f;
			levelManager.ResetLevel();
			UIManager.instance.panelsUI.victoryParticles.SetActive(value: false);
			UIManager.instance.panelsUI.levelFailedPanel.SetActive(value: false);
			UIManager.instance.panelsUI.gameplayObjects.SetActive(value: true);
			playerData.ResetPlayerPosition();
			player.GetComponent<Knife>().canFire = false;
			playerData.EnablePlayerSprite(enable: true);
			StartGame();
		}
	}

	public void Next()
	{
		Time.timeScale = 1f;
		print(levelManager.levelInfo.levelNumber + "T" + levelManager.levelInfo.totalLevels);
		// Levels below totalLevels move on through startNextLevelEvent: with 10 levels, level 9
		// moves on and level 10 ends the run.
		if (levelManager.levelInfo.levelNumber < levelManager.levelInfo.totalLevels)
		{
			eventMaster.startNextLevelEvent();
		}
		else
		{
			// The run is over: its score is cleared as after a failure.
			eventMaster.gameOverEvent?.Invoke();
			HomeButton();
		}
	}

	public void StartGame()
	{
		UIManager.instance.panelsUI.mainMenuPanel.SetActive(value: false);
		UIManager.instance.panelsUI.gameplayObjects.SetActive(value: true);
		player.GetComponent<Knife>().canFire = true;
		player.GetComponent<Knife>().SetGamePlayScale();
		// GamesPlayed is raised before gamePlayedEvent, so listeners get the new count. The Pirate
		// check is a case-sensitive match on the knife name.
		PlayerPrefManager.GamesPlayed++;
		if (player.GetComponent<Knife>().knifeData.KnifeType == KnifeSelectionType.EPIC && player.GetComponent<Knife>().knifeData.knifeName.Contains("Pirate"))
		{
			eventMaster.playedWithEpicPirateKnifeEvent();
		}
		if (eventMaster.gamePlayedEvent != null)
		{
			eventMaster.gamePlayedEvent(PlayerPrefManager.GamesPlayed);
		}
		UIManager.instance.panelsUI.homeUI.SetActive(value: false);
		UIManager.instance.panelsUI.gameplayUI.SetActive(value: true);
		levelManager.StartLevel();
	}

	public void TrophiesButton()
	{
	}

	/// <summary>
	/// Called from buttons and also from Next at the end of the final level.
	/// </summary>
	public void HomeButton()
	{
		UIManager.instance.panelsUI.victoryParticles.SetActive(value: false);
		UIManager.instance.panelsUI.levelFailedPanel.SetActive(value: false);
		UIManager.instance.panelsUI.gameplayObjects.SetActive(value: false);
		UIManager.instance.panelsUI.gameplayUI.SetActive(value: false);
		UIManager.instance.panelsUI.homeUI.SetActive(value: true);
		UIManager.instance.panelsUI.mainMenuPanel.SetActive(value: true);
		// A failed level and a finished final level both need their player and level state reset.
		if (levelManager.levelInfo.isLevelFailed || levelManager.levelInfo.levelNumber >= levelManager.levelInfo.totalLevels)
		{
			Time.timeScale = 1f;
			playerData.ResetPlayerPosition();
			player.GetComponent<Knife>().canFire = false;
			playerData.EnablePlayerSprite(enable: true);
			levelManager.ResetLevel();
		}
	}
}
