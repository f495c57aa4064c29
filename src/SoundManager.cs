/*
 * Plays one-shot sound effects in answer to game events and UI clicks, taking clips from the
 * Inspector-filled AudioClipData. Each event handler passes its clip to PlaySingle, which hands it
 * to the first effect source that is not playing. Start hooks a click sound onto every Button and
 * Toggle. OnEnable subscribes the event handlers on the EventMaster found by tag, and OnDisable
 * removes them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{


    public AudioSource musicAudioSource;
    /// <summary>
    /// Pool of sources for overlapping effects; its size caps how many effects can sound at once.
    /// </summary>
    public List<AudioSource> efxSources;
    public AudioClipData audioClipData;
    
    private List<Button> buttonsList;
    private List<Toggle> toggleList;
    private EventMaster eventMaster;

    private void Start()
    {
        // Resources.FindObjectsOfTypeAll also returns inactive objects, so buttons on hidden
        // panels get the click sound too; objects created after Start are not included.
        buttonsList = Resources.FindObjectsOfTypeAll<Button>().ToList();
        toggleList = Resources.FindObjectsOfTypeAll<Toggle>().ToList();
        foreach (Button button in buttonsList)
        {
            button.onClick.AddListener(PlayButtonClickSound);
        }
        foreach (Toggle toggle in toggleList)
        {
            toggle.onValueChanged.AddListener(PlayButtonClickSound);
        }
    }

    /// <summary>
    /// Scans the sources in order and uses the first idle one; when every source is busy, the clip
    /// is dropped, not queued.
    /// </summary>
    public void PlaySingle(AudioClip clipToPlay)
    {
        for (int i=0;i<efxSources.Count;i++)
        {
            if (!efxSources[i].isPlaying)
            {
                efxSources[i].clip = clipToPlay;
                efxSources[i].Play();
                break;
            }            
        }        
    }

    /// <summary>
    /// Needs the tagged game controller object with an EventMaster to exist when this is enabled.
    /// </summary>
    protected virtual void OnEnable()
    {
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
        eventMaster.ballSlicedEvent += PlayBallSlicedClip;
        eventMaster.knifeFiredEvent += PlayKnifeFireClip;
        eventMaster.bossBallHitEvent += PlayBossHitClip;
        eventMaster.bossDefeatedEvent += PlayBossDefeatedClip;
        eventMaster.stageCompleteEvent += PlayVictoryClip;
        // Game over reuses the victory clip.
        eventMaster.gameOverEvent += PlayVictoryClip;
        eventMaster.collidedWithBossKnife += PlayKnifeHitKnifeClip;
        eventMaster.unlockKnifeEvent += PlayUnlockKnifeClip;
        eventMaster.coinCollectedEvent += PlayAddToCoinsClip;
        //button click sounds
        eventMaster.knifeButtonClickedEvent += PlayButtonClickSound;
        eventMaster.bossButtonClickedEvent += PlayButtonClickSound;
    }
    protected virtual void OnDisable()
    {
        eventMaster.ballSlicedEvent -= PlayBallSlicedClip;
        eventMaster.knifeFiredEvent -= PlayKnifeFireClip;
        eventMaster.bossBallHitEvent -= PlayBossHitClip;
        eventMaster.bossDefeatedEvent -= PlayBossDefeatedClip;
        eventMaster.stageCompleteEvent -= PlayVictoryClip;
        eventMaster.gameOverEvent -= PlayVictoryClip;
        eventMaster.collidedWithBossKnife -= PlayKnifeHitKnifeClip;
        eventMaster.unlockKnifeEvent -= PlayUnlockKnifeClip;
        eventMaster.coinCollectedEvent -= PlayAddToCoinsClip;
        //button click sounds
        eventMaster.knifeButtonClickedEvent -= PlayButtonClickSound;
        eventMaster.bossButtonClickedEvent -= PlayButtonClickSound;
    }

    private void PlayBallSlicedClip(GameObject sliceBall)
    {
        PlaySingle(audioClipData.ballSlicedClip);
    }
    private void PlayKnifeFireClip()
    {
        PlaySingle(audioClipData.knifeFiredClip);
    }
    private void PlayBossHitClip(GameObject bossBall,Vector3 hitPoint)
    {
        PlaySingle(audioClipData.bossHitClip);
    }
    private void PlayBossDefeatedClip(GameObject bossBall)
    {
        PlaySingle(audioClipData.bossDefeatedClip);
    }
    private void PlayVictoryClip()
    {
        PlaySingle(audioClipData.victoryClip);
    }
    private void PlayKnifeHitKnifeClip()
    {
        PlaySingle(audioClipData.knifeHitKnifeClip);
    }
    private void PlayUnlockKnifeClip()
    {
        PlaySingle(audioClipData.knifeUnlockClip);
    }
    public void PlayAddToCoinsClip(int coins)
    {
        PlaySingle(audioClipData.claimRewardClip);
    }
    /// <summary>
    /// The PlayButtonClickSound overloads match each delegate signature (no argument, Toggle's
    /// bool, KnifeItem, BossItem); C# picks the overload from the delegate type when subscribing.
    /// </summary>
    private void PlayButtonClickSound()
    {
        PlaySingle(audioClipData.buttonClickClip);

    }
    /// <summary>
    /// Toggles play the click only when switched on, so turning a toggle off is silent.
    /// </summary>
    private void PlayButtonClickSound(bool canPlayToggleSound)
    {
        if (canPlayToggleSound)
        {
            PlaySingle(audioClipData.buttonClickClip);
        }
    }
    private void PlayButtonClickSound(KnifeItem knifeItem)
    {
        PlaySingle(audioClipData.buttonClickClip);
    }
    private void PlayButtonClickSound(BossItem bossItem)
    {
        PlaySingle(audioClipData.buttonClickClip);
    }
}

/// <summary>
/// Inspector-assigned clips, one per sound the handlers above play.
/// </summary>
[System.Serializable]
public class AudioClipData
{
    public AudioClip ballSlicedClip;
    public AudioClip buttonClickClip;
    public AudioClip knifeFiredClip;
    public AudioClip bossHitClip;
    public AudioClip bossDefeatedClip;
    public AudioClip victoryClip;
    public AudioClip knifeHitKnifeClip;
    public AudioClip knifeUnlockClip;
    public AudioClip claimRewardClip;
}
