/*
 * Shows three timed loading messages, starts loading nextSceneName asynchronously after about six
 * seconds, then shows a final message while the load runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
    public Text timepassStrings;
    public string nextSceneName;
    public float waitBeforeNextScene = 4f;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        // WaitForSeconds runs on scaled time, so a timeScale of 0 left by an earlier scene would
        // stall every wait.
        Time.timeScale = 1;

        timepassStrings.text = "GATHERING ASSETS";
        yield return new WaitForSeconds(2);

        timepassStrings.text = "SHARPENING KNIFE";
        yield return new WaitForSeconds(2);

        timepassStrings.text = "GETTING FRUITS READY";
        yield return new WaitForSeconds(2);

        SceneManager.LoadSceneAsync(nextSceneName);


        timepassStrings.text = "SLICING STARTS";
        yield return new WaitForSeconds(1);
    }

}
