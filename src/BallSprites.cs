/*
 * Maps ball sprite sets by ballID for lookup and random picks. Awake sets the shared instance and
 * builds the dictionary from the inspector list. Start caches the list size, so before Start runs
 * GetRandomBall can only draw key 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallsContainer : MonoBehaviour
{
    public static BallsContainer instance;
    public List<BallSprites> ballSprites;
    Dictionary<int, BallSprites> ballSpritesDictionary;
    int  totalBalls = 0;
    /// <summary>
    /// Draws a key from 0 to totalBalls minus 1, so it finds a ball only when the ballIDs cover
    /// that range. A miss prints a message and returns null.
    /// </summary>
    public BallSprites GetRandomBall()
    {
        BallSprites ballSprite;
        if (ballSpritesDictionary.TryGetValue(Random.Range(0, totalBalls), out ballSprite))
        {
            return ballSprite;
        }
        else
        {
            print("Item not found in dictionary");
        }
        return ballSprite;
    }
    public BallSprites GetBallSpritesByID(int id)
    {
        BallSprites ballSprite;
        if (ballSpritesDictionary.TryGetValue(id, out ballSprite))
        {
            return ballSprite;
        }
        else
        {
            print("Item not found in dictionary");
        }
        if (ballSprite != null)
        {
            print("returning object id " + ballSprite.ballID);
        }
        return ballSprite;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        ballSpritesDictionary = new Dictionary<int, BallSprites>();

        foreach (var ballSprite in ballSprites)
        {
            // Dictionary.Add throws on a repeated key, so every ballID in ballSprites must be
            // distinct.
            ballSpritesDictionary.Add(ballSprite.ballID, ballSprite);
        }

    }
    void Start()
    {

        totalBalls = ballSprites.Count;
    }
}
[System.Serializable]
public class BallSprites
{
    public int ballID;
    public Sprite fullBallSprite;
    public Sprite sprite1;
    public Sprite sprite2;
}
