/*
 * Runs the wave-and-stage loop of play. InitLevel reads the current level's waves from
 * levelInfo.levelData and binds UI from UIManager, and LoadWave spawns one ball per ID of the
 * current wave around a center point. Handlers on the shared EventMaster then count down balls on
 * each slice, advance waves and take a life per miss. On stage completion they move levelNumber
 * on, so StartNextLevel can load the next level's first wave. StartLevel must run before any path
 * that calls LoadWave, since InitLevel creates the point list and sets the center.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public LevelInfo levelInfo;
     
    /// <summary>
    /// Captured once in InitLevel from ballRotateAroundTarget; every wave's ball points are placed
    /// around it.
    /// </summary>
    private Vector3 centerPoint;
    private List<Vector3> circlePointList;
    private EventMaster eventMaster;
    

    /// <summary>
    /// Needs the tagged game controller object with an EventMaster at enable time; OnDisable
    /// removes each handler added here.
    /// </summary>
    private void OnEnable()
    {
        eventMaster=GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
        eventMaster.ballSlicedEvent += BallSliced;
        eventMaster.ballMissedEvent += LifeLost;
        eventMaster.ballHItSuccessfull += BallHitSuccessfull;
        eventMaster.stageCompleteEvent += StageComplete;
        eventMaster.bossDefeatedEvent += BossDefeated;
        eventMaster.startNextLevelEvent += StartNextLevel;
    }
    private void OnDisable()
    {
        eventMaster.ballSlicedEvent -= BallSliced;
        eventMaster.ballMissedEvent -= LifeLost;
        eventMaster.ballHItSuccessfull -= BallHitSuccessfull;
        eventMaster.stageCompleteEvent -= StageComplete;
        eventMaster.bossDefeatedEvent -= BossDefeated;
        eventMaster.startNextLevelEvent -= StartNextLevel;
    }

    private void BossFightStarted()
    {

    }

    /// <summary>
    /// The first check keeps remainingBalls from going below zero. When the last ball goes, the
    /// wave ends, the knives hide and the index advances: with 3 waves, index 2 → 3 completes the
    /// stage, while 0 → 1 loads wavesList[1] and replays the circle animation.
    /// </summary>
    private void BallSliced(GameObject slicedball)
    {
        if (levelInfo.currentWave.remainingBalls > 0)
        {
            levelInfo.currentWave.remainingBalls--;
        }
        if (levelInfo.currentWave.remainingBalls == 0)
        {
            levelInfo.isWaveComplete = true;
            eventMaster.waveCompleteEvent?.Invoke();
            for (int i=0;i<levelInfo.levelKnives.Length;i++)
            {
                levelInfo.levelKnives[i].SetActive(false);
            }

            levelInfo.currentWaveIndex++;

            levelInfo.levelProgressSlider.value = levelInfo.currentWaveIndex;

            if (levelInfo.currentWaveIndex== levelInfo.totalWaves)
            {
                // StageComplete below is a subscriber, so during this call levelNumber and
                // wavesList already move on to the next level.
                eventMaster.stageCompleteEvent?.Invoke();
                levelInfo.isLevelComplete = true;
            }
            else if(levelInfo.currentWaveIndex < levelInfo.totalWaves)
            {
                levelInfo.currentWave = levelInfo.wavesList[levelInfo.currentWaveIndex];
                levelInfo.circleAnimator.Play(GlobalStringsContainer.circleAnimation);
                levelInfo.isLevelComplete = false;
            }
        }               
    }
    private void BallHitSuccessfull()
    {

    }
    private void LifeLost()
    {
        if (levelInfo.totalLives>0)
        {
            levelInfo.totalLives--;
        }
        if (levelInfo.totalLives==0)
        {
            levelInfo.isLevelFailed = true;
            eventMaster.levelFailedEvent?.Invoke();
        }

        // Hides the knife at the new life count: 3 lives become 2 and knife 2 turns off, so knives
        // vanish from the end of the array.
        levelInfo.levelKnives[levelInfo.totalLives].SetActive(false);        

    }
    /// <summary>
    /// With another level left, levelNumber (1-based) moves on and its waves load, e.g. 1 becomes 2
    /// and reads levelWaves[1]; on the last level the number and waves stay as they are.
    /// </summary>
    private void StageComplete()
    {
        for (int i = 0; i < levelInfo.levelKnives.Length; i++)
        {
            levelInfo.levelKnives[i].SetActive(true);
        }

        levelInfo.totalLives = 3;
        levelInfo.isLevelComplete = true;
        levelInfo.levelProgressSlider.value = 0;
        levelInfo.levelProgressSlider.gameObject.SetActive(false);
        if (levelInfo.levelNumber<levelInfo.levelData.levelWaves.Length)
        {
            levelInfo.levelNumber++;
            levelInfo.wavesList = levelInfo.levelData.levelWaves[levelInfo.levelNumber - 1].waves;
            levelInfo.totalWaves = levelInfo.wavesList.Count;
            levelInfo.levelProgressSlider.maxValue = levelInfo.totalWaves;
        }
    }
    private void BossDefeated(GameObject bossBall)
    {
        levelInfo.isLevelComplete = false;
        levelInfo.levelNameText.text = "STAGE " + levelInfo.levelNumber;
        levelInfo.levelTextTween.DOPlay();
    }
    /// <summary>
    /// Begins the level StageComplete selected, at wave 0 with three lives, after resetting the
    /// player and the level UI.
    /// </summary>
    private void StartNextLevel()
    {
        UIManager.instance.panelsUI.victoryParticles.SetActive(false);
        levelInfo.isLevelComplete = false;
        levelInfo.currentWaveIndex = 0;
        levelInfo.totalLives = 3;
        levelInfo.currentWave = levelInfo.wavesList[levelInfo.currentWaveIndex];
        GameManager.instance.playerData.ResetPlayerPosition();
        UIManager.instance.panelsUI.gameSpritesObject.SetActive(true);
        UIManager.instance.levelUI.EnableLevelUI(true);
        LoadWave();
    }
    public void StartLevel()
    {
        InitLevel();        
    }
    /// <summary>
    /// Debug lines appear only in the Scene view, or in the Game view with Gizmos on.
    /// </summary>
    private void Update()
    {
        if (!levelInfo.isLevelStarted) { return; }

        if (circlePointList == null || circlePointList.Count <= 0) { return; }
        foreach (Vector3 point in circlePointList)
        {
            Debug.DrawLine(centerPoint, point, Color.red);
        }
    }
    /// <summary>
    /// levelNumber is 1-based, so level 1 reads levelWaves[0]; the starting wave comes from
    /// currentWaveIndex.
    /// </summary>
    private void InitLevel()
    {

        circlePointList = new List<Vector3>();
        UIManager.instance.panelsUI.gameSpritesObject.SetActive(true);
        levelInfo.totalLevels = levelInfo.levelData.levelWaves.Length;        
        levelInfo.wavesList = levelInfo.levelData.levelWaves[levelInfo.levelNumber - 1].waves;
        levelInfo.ballRotateAroundTarget = GameManager.instance.ballRotateAroundTarget;
        levelInfo.totalWaves = levelInfo.wavesList.Count;
        levelInfo.currentWave = levelInfo.wavesList[levelInfo.currentWaveIndex];
        levelInfo.levelKnives = UIManager.instance.levelUI.lifeKnivesList;
        levelInfo.levelProgressSlider = UIManager.instance.levelUI.progressSlider;
        levelInfo.levelProgressSlider.gameObject.SetActive(true);
        levelInfo.levelNameText = UIManager.instance.levelUI.levelNameText;
        levelInfo.levelTextTween = levelInfo.levelNameText.GetComponent<DOTweenAnimation>();
        levelInfo.levelProgressSlider.maxValue = levelInfo.totalWaves;
        
        
        levelInfo.levelNameText.text = "STAGE " + levelInfo.levelNumber;
        levelInfo.levelTextTween.DOPlay();

        centerPoint = levelInfo.ballRotateAroundTarget.position;
        LoadWave();
        for (int i = 0; i < levelInfo.levelKnives.Length; i++)
        {
            levelInfo.levelKnives[i].SetActive(true);
        }        
    }
    /// <summary>
    /// Each ball gets the point HelperClass.RandomCircle returns for its index, the wave's ball
    /// count, centerPoint and circleRadius, plus the sprites BallsContainer holds for its ID.
    /// levelInfo.ball keeps only the last ball spawned. remainingBalls then equals the ball count
    /// for BallSliced to count down; an empty ballIDS spawns nothing and leaves it at 0.
    /// </summary>
    private void LoadWave()
    {
        if (circlePointList.Count>0)
        {
            circlePointList.Clear();
        }
        for(int i=0;i<levelInfo.currentWave.ballIDS.Length;i++)
        {
            Vector3 circlePoint = HelperClass.RandomCircle(i, centerPoint, levelInfo.circleRadius, levelInfo.currentWave.ballIDS.Length);
            circlePointList.Add(circlePoint);
            levelInfo.ball = Instantiate(GameManager.instance.ballPrefab, circlePoint, Quaternion.identity, levelInfo.ballsParent);
            BallSprites ballSprites = BallsContainer.instance.GetBallSpritesByID(levelInfo.currentWave.ballIDS[i]);
            levelInfo.ball.SetBallSprite(ballSprites);
        }

        levelInfo.currentWave.remainingBalls = levelInfo.currentWave.ballIDS.Length;
    }
    /// <summary>
    /// Unity defers Destroy to the end of the frame, so childCount does not shrink during this
    /// loop.
    /// </summary>
    public void ResetLevel()
    {
        levelInfo.Reset();
        for (int i = 0; i < levelInfo.ballsParent.childCount; i++)
        {
            Destroy(levelInfo.ballsParent.GetChild(i).gameObject);
        }

    }
    /// <summary>
    /// Loads the wave BallSliced already made current, with three lives and all knives shown again.
    /// </summary>
    public void KnifeOnNextWave()
    {
        eventMaster.knifeOnNextWaveEvent?.Invoke();
        levelInfo.totalLives = 3;
        levelInfo.isWaveComplete = false;
        LoadWave();

        for (int i = 0; i < levelInfo.levelKnives.Length; i++)
        {
            levelInfo.levelKnives[i].SetActive(true);
        }
    }
}

[System.Serializable]

public class LevelInfo
{
    public bool isLevelStarted = false;

    public Level levelData;
    public int totalLives = 3;
    public float waveSpeedMultiplier = 2f;
    public float levelSpeedMultiplier = 2f;
    public float circleRadius = 2.5f;
    public bool isLevelFailed=false;
    public bool isWaveComplete;
    public bool isLevelComplete;
    public int totalLevels;
    public int totalWaves;
    public int currentWaveIndex;
    public List<Wave> wavesList;
    public Wave currentWave;
    public Animator circleAnimator;
    public Transform ballsParent;
    public int levelNumber=1;
    [HideInInspector] public Slider levelProgressSlider;
    [HideInInspector] public Text levelNameText;
    [HideInInspector] public DG.Tweening.DOTweenAnimation levelTextTween;
    [HideInInspector] public GameObject[] levelKnives;
    [HideInInspector] public Ball ball;
    [HideInInspector] public Transform ballRotateAroundTarget;

    /// <summary>
    /// totalLives ends at 3. levelProgressSlider must already be assigned, as InitLevel does.
    /// </summary>
    public void Reset()
    {
        isLevelComplete = false;
        isLevelStarted = false;
        isWaveComplete = false;
        isLevelFailed = false;
        currentWave = null;
        wavesList = new List<Wave>();
        totalLives = 0;
        levelProgressSlider.value = 0;
        levelNumber = 1;
        currentWaveIndex = 0;
        totalLives = 3;
    }
}
