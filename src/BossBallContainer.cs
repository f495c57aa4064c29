/*
 * Holds a static instance slot and the boss reaction sprites. BossReactionSprites picks a random
 * sprite from its happy, sad or bored list on request.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossBallContainer : MonoBehaviour
{
    public static BossBallContainer instance;
    public BossReactionSprites bossReactionSprites;
    int totalBalls = 0;
    void Start()
    {

        for (int i = 0; i < totalBalls; i++)
        {
            print("RV : " + Random.Range(0, totalBalls));
        }

    }
}
[System.Serializable]
public class BossReactionSprites
{
    public List<Sprite> happySprites;
    public List<Sprite> sadSprites;
    public List<Sprite> boredSprites;

    /// <summary>
    /// The drawn index falls in 0 to Count minus 1 of the chosen list. An empty list gives index 0,
    /// and the lookup then throws. Any other enum value returns null.
    /// </summary>
    public Sprite GetRandomSprite(BOSS_Sprite_Type spriteType)
    {

        int randomSpriteIndex = 0;
        switch (spriteType)
        {
            case BOSS_Sprite_Type.HAPPY:
                randomSpriteIndex = Random.Range(0, happySprites.Count);
                return happySprites[randomSpriteIndex];
            case BOSS_Sprite_Type.SAD:
                randomSpriteIndex = Random.Range(0, sadSprites.Count);
                return sadSprites[randomSpriteIndex];
            case BOSS_Sprite_Type.BORED:
                randomSpriteIndex = Random.Range(0, boredSprites.Count);
                return boredSprites[randomSpriteIndex];
            default:
                break;
        }
     
        return null;
    }
}
