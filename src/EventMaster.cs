/*
 * A central hub of public Action fields that gameplay, boss, reward and save components share
 * through the object tagged as game controller. Components add handlers with += in OnEnable and
 * remove them in OnDisable, and callers check for null before invoking, since a field with no
 * handlers is null. Because these are plain fields and not events, any holder can invoke them or
 * replace every handler with =.
 */
using UnityEngine;

public class EventMaster : MonoBehaviour
{
    public delegate void Gameplay_Master_Event();

    //GAMEPLAY

    public System.Action<KnifeItem> knifeButtonClickedEvent;

    public System.Action ballMissedEvent;
    public System.Action collidedWithBossKnife;

    public System.Action knifeFiredEvent;

    public System.Action knifeOnNextWaveEvent;

    public System.Action<int> secretKnifeUnlocked;

    public System.Action knifeDataLoadedEvent;

    public System.Action ballHItSuccessfull;


    //GAME STATUS
    public System.Action waveCompleteEvent;
    public System.Action gameOverEvent;
    public System.Action startNextLevelEvent;

    //BOSS
    public System.Action < GameObject , Vector3 > bossBallHitEvent;
    public System.Action bossFightStartedEvent;

    public System.Action<BossItem> bossButtonClickedEvent;
    public System.Action unlockBossEvent;

    public System.Action<int> defeatedBossCountEvent;

    public System.Action bossDataLoadedEvent;

    //COINS
    public System.Action<int> coinCollectedEvent;

    public System.Action<GameObject> bossDefeatedEvent;
    public System.Action stageCompleteEvent;
    public System.Action levelFailedEvent;

    //knife
    public System.Action unlockKnifeEvent;

    public System.Action<bool> isStreakOnEvent;
    public System.Action<int> gamePlayedEvent;
    /// <summary>
    /// Carries the sliced ball; each Ball compares it with itself, since all balls receive the
    /// event.
    /// </summary>
    public System.Action<GameObject> ballSlicedEvent;
    public System.Action trophiesDataLoadedEvent;

    public System.Action<TaskItem> taskSkipButtonClicked;
    public System.Action playedWithEpicPirateKnifeEvent;

    public System.Action<int> completeTrophiesEvent;

    public System.Action<int> highScoreEvent;

    public System.Action<int> dailyRewardEvent;

    public System.Action<int> secretBossUnlocked;

    public System.Action<int> bossesDiscoveredEvent;
}
