/*
 * Keeps a Text showing the high score. Awake caches the Text before OnEnable fills it from
 * PlayerPrefManager. highScoreEvent writes the reported score directly, and gameOverEvent reads
 * the saved value again.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class HighScoreText : MonoBehaviour
{
    private Text highScoreText;

    private EventMaster eventMaster;

    private void OnEnable()
    {
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
        // Each event binds to the SetHighScore overload that matches its signature: the one
        // without parameters here, and the int one on the next line.
        eventMaster.gameOverEvent += SetHighScore;
        eventMaster.highScoreEvent += SetHighScore;
        //ilk baştaki skor texti
        highScoreText.text = PlayerPrefManager.HighScore.ToString();
    }

    private void OnDisable()
    {
        eventMaster.highScoreEvent -= SetHighScore;
        eventMaster.gameOverEvent -= SetHighScore;
    }

    private void Awake()
    {
        highScoreText = GetComponent<Text>();
    }

    public void SetHighScore(int newScore)
    {
        highScoreText.text = newScore.ToString();
    }

    public void SetHighScore()
    {
        highScoreText.text = PlayerPrefManager.HighScore.ToString();
    }
}
