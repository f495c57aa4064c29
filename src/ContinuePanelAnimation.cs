/*
 * Two stateless public hooks: GameOver opens the game-over panel through GameManager, and
 * PlayKnifeFallSound plays the assigned audio source.
 */
using UnityEngine;

public class ContinuePanelAnimation : MonoBehaviour
{
    public AudioSource knifeFallSource;

    public void GameOver()
    {
        GameManager.instance.ShowGameOverPanel();
    }

    public void PlayKnifeFallSound()
    {
        knifeFallSource.Play();
    }
}
