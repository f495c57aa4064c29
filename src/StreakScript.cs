/*
 * Keeps the slice streak and running score and drives the streak visuals. sliceCounter counts
 * consecutive slices since the last miss, and each slice adds it to streakCounter, so three slices
 * in a row score 1 + 2 + 3 = 6. Any new best is written straight to the saved high score. From the
 * second consecutive slice, the background and material colors switch to streak colors, and two
 * seconds later a coroutine fades the materials back over colorLerpTime. A miss breaks the streak,
 * and game over zeroes both counters.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StreakScript : MonoBehaviour
{
    private StreakUI streakUI;
    private DOTweenAnimation streakCounterTextTween;

    public Color normalBGColor;
    public Color streakBGColor;
    public Color shaderStreakColor;
    public Color shaderNormalColor;
    /// <summary>
    /// Consecutive slices since the last miss or game over, and also the points the latest slice
    /// added.
    /// </summary>
    public int sliceCounter = 0;
    public int streakCounter = 0;
    /// <summary>
    /// Seconds the fade from streak color to normal material color takes.
    /// </summary>
    public float colorLerpTime = 3;
    private bool isStreakStarted;
    /// <summary>
    /// Read in Start and raised with each new high score saved, so only a higher score is saved.
    /// </summary>
    private int previousHighScore;
    private EventMaster eventMaster;

    /// <summary>
    /// The same BallSliced name is subscribed to two events; the overload taking a hit point
    /// handles boss hits and the other handles ordinary balls.
    /// </summary>
    protected void OnEnable()
    {
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
        eventMaster.bossBallHitEvent += BallSliced;
        eventMaster.ballSlicedEvent += BallSliced;
        eventMaster.ballMissedEvent += BallMissed;
        eventMaster.gameOverEvent += ResetStreakCounter;
    }

    /// <summary>
    /// Puts the background and both materials back to normal colors so a streak look does not
    /// remain once disabled.
    /// </summary>
    protected void OnDisable()
    {
        eventMaster.bossBallHitEvent -= BallSliced;
        eventMaster.ballSlicedEvent -= BallSliced;
        eventMaster.ballMissedEvent -= BallMissed;
        eventMaster.gameOverEvent -= ResetStreakCounter;
        streakUI.streakBG.color = normalBGColor;
        streakUI.spriteStreakMat.SetColor("_EmissionColor", shaderNormalColor);
        streakUI.uiStreakMat.SetColor("_Color", shaderNormalColor);
    }

    private void BallSliced(GameObject slicedBall)
    {
        sliceCounter++;
        // Example: sliceCounter 2 → 3 adds 3, taking streakCounter from 3 to 6.
        streakCounter += sliceCounter;
        
        if (streakCounter > previousHighScore)
        {
            print("OK");
            streakUI.highScoreText.text = streakCounter.ToString();
            PlayerPrefManager.HighScore = streakCounter;
            previousHighScore = streakCounter;
        }
       
        streakUI.streakCounterText.text = streakCounter.ToString();
        streakUI.streakCounterText.GetComponent<DOTweenAnimation>().DORestart();

        // Only objects with a Ball component show the "+n" popup, placed at that ball's slice text
        // point.
        if (slicedBall.GetComponent<Ball>())
        {
            streakUI.ballStreakText.transform.position = slicedBall.GetComponent<Ball>().ballSliceTextTransform.position;
            streakUI.ballStreakText.text = "+" + sliceCounter;
            streakUI.ballStreakText.gameObject.SetActive(true);
        }

        // A streak begins at the second consecutive slice; each streak slice from an ordinary ball
        // also moves the coin effect to the ball and adds one coin.
        if (sliceCounter > 1)
        {
            eventMaster.isStreakOnEvent?.Invoke(true);
            if (slicedBall.GetComponent<Ball>())
            {
                EconomyManager.instance.coinsData.coinsParentTransform.position = slicedBall.GetComponent<Ball>().ballSliceTextTransform.position;
            }
            EconomyManager.instance.AddToCoins( 1);
            streakUI.streakBG.color = streakBGColor;
            streakUI.spriteStreakMat.SetColor("_EmissionColor", shaderStreakColor);
            streakUI.uiStreakMat.SetColor("_Color", shaderStreakColor);
            isStreakStarted = true;
            streakUI.sliceStreakText.text = "SLICE STREAK X" + sliceCounter;
            streakUI.sliceStreakText.gameObject.SetActive(true);
            // Each streak slice queues another fade two seconds later, called by method name.
            Invoke("ResetColorToDefault", 2f);
        }
    }
    private void BallSliced(GameObject slicedBall, Vector3 hitPoint)// from boss ball
    {

        sliceCounter++;
        streakCounter += sliceCounter;
        
        streakUI.streakCounterText.text = streakCounter.ToString();
        streakCounterTextTween.DORestart();        

        if (streakCounter > previousHighScore)
        {
            print("OK");
            streakUI.highScoreText.text = streakCounter.ToString();
            PlayerPrefManager.HighScore = streakCounter;
            previousHighScore = streakCounter;
        }

        if (slicedBall.GetComponent<Ball>())
        {
            streakUI.ballStreakText.transform.position = slicedBall.GetComponent<Ball>().ballSliceTextTransform.position;
            streakUI.ballStreakText.text = "+" + sliceCounter;
            streakUI.ballStreakText.gameObject.SetActive(true);            
        }

        if (sliceCounter > 1)
        {
            // Stops a fade already running on this behaviour, so an old fade does not overwrite
            // the new streak color.
            StopAllCoroutines();
            eventMaster.isStreakOnEvent?.Invoke(true);            
            streakUI.streakBG.color = streakBGColor;
            streakUI.spriteStreakMat.SetColor("_EmissionColor", shaderStreakColor);
            streakUI.uiStreakMat.SetColor("_Color", shaderStreakColor);
            isStreakStarted = true;
            streakUI.sliceStreakText.text = "SLICE STREAK X" + sliceCounter;
            streakUI.sliceStreakText.gameObject.SetActive(true);
            Invoke("ResetColorToDefault", 2f);
        }
    }
    /// <summary>
    /// Resets only sliceCounter; the accumulated streakCounter is kept until game over.
    /// </summary>
    private void BallMissed()
    {
        eventMaster.isStreakOnEvent?.Invoke(false);
        sliceCounter = 0;
        streakUI.streakBG.color = normalBGColor;
        streakUI.spriteStreakMat.SetColor("_EmissionColor", shaderNormalColor);
        streakUI.uiStreakMat.SetColor("_Color", shaderNormalColor);
        isStreakStarted = false;
    }
    private void ResetStreakCounter()
    {
        streakCounter = 0;
        sliceCounter = 0;
        streakUI.streakCounterText.text = streakCounter.ToString();
    }
    /// <summary>
    /// Runs after OnEnable, so streakUI and the cached tween are set here; the handlers use both.
    /// </summary>
    private void Start()
    {
        previousHighScore = PlayerPrefManager.HighScore;
        streakUI = UIManager.instance.streakUI;
        streakCounterTextTween = streakUI.streakCounterText.GetComponent<DOTweenAnimation>();
    }

    private void ResetColorToDefault()
    {
        StartCoroutine("ResetColorRoutine");
    }

    /// <summary>
    /// Lerps from the streak color to the normal color by elapsedTime / colorLerpTime: with
    /// colorLerpTime 3, at 1.5 s the color is halfway. The background image changes back only after
    /// the loop, and the final assignments land exactly on the normal colors.
    /// </summary>
    private IEnumerator ResetColorRoutine()
    {

        float elapsedTime = 0f;
        while (elapsedTime<colorLerpTime)
        {
            elapsedTime += Time.deltaTime;
            Color baseColor = shaderStreakColor;
            Color newColor = Color.Lerp(baseColor, shaderNormalColor, (elapsedTime / colorLerpTime));
            streakUI.uiStreakMat.SetColor("_Color", newColor);
            streakUI.spriteStreakMat.SetColor("_EmissionColor", newColor);
            yield return null;
        }
        streakUI.streakBG.color = normalBGColor;
        streakUI.spriteStreakMat.SetColor("_EmissionColor", shaderNormalColor);
        streakUI.uiStreakMat.SetColor("_Color", shaderNormalColor);
    }
}
