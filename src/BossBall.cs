/*
 * Boss variant of the ball that takes hits, reacts to misses and drives its orbit and self-spin
 * according to a per-boss movement type. Its OnEnable replaces the base one, so it listens to the
 * miss and boss-hit events and is not subscribed to the slice event here. Each boss hit cancels
 * pending Invokes and coroutines, flips the direction and clears rotationValuesUpdated, and the
 * next Update then restarts the movement for the type. Orbit speed goes through the inherited
 * rotationSpeed, and self-spin through the AutoMoveAndRotate component on the same object.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.Utility;

public class BossBall : Ball
{
    #region Declerations
    public int ballID;

    public SpriteRenderer reactionSpriteImage;
    public ParticleSystem bossHitParticle;

    /// <summary>
    /// Separate from the base class's private field of the same name, which stays unset because
    /// base.OnEnable is not called.
    /// </summary>
    EventMaster eventMaster;

    BallSpecificData m_bossBallSprites;
    AutoMoveAndRotate autoMoveAndRotate;
    /// <summary>
    /// Cleared by BallHit; while it is true, UpdateBossBallRotation does no setup.
    /// </summary>
    bool rotationValuesUpdated;
    /// <summary>
    /// Flipped on each hit and redrawn at random by the coroutine; true gives positive speeds.
    /// </summary>
    bool changeDirection;
    public int healthCount = 2;

    [HideInInspector]
    public BossItemData bossItemData;

    /// <summary>
    /// The rotationSpeed that base.Start read from GameManager, and the base for every speed
    /// computed below.
    /// </summary>
    float defaultRotationSpeed;
    #endregion

    #region Custom Methods

    #region GameStatus Events
    protected override void OnEnable()
    {
        eventMaster = (GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER)).GetComponent<EventMaster>();
        eventMaster.ballMissedEvent += BallMissed;
        eventMaster.bossBallHitEvent += BallHit;
    }

    protected override void OnDisable()
    {
        eventMaster.ballMissedEvent -= BallMissed;
        eventMaster.bossBallHitEvent -= BallHit;
    }

    protected override void BallMissed()
    {
        base.BallMissed();

        // Shows the happy reaction sprite whenever any ball is missed.
        BossContainer.instance.ShowBossSprite(reactionSpriteImage, BOSS_Sprite_Type.HAPPY);
    }

    /// <summary>
    /// Any boss hit stops the pending speed Invokes and routines, flips direction and lets the next
    /// Update reapply the movement for the type.
    /// </summary>
    void BallHit(GameObject hitObject, Vector3 hitPoint)
    {
        CancelInvoke();
        StopAllCoroutines();
        bossHitParticle.Play();
        rotationValuesUpdated = false;
        changeDirection = !changeDirection;
    }
    public override void BallSliced(GameObject slicedBall)
    {
        // base.BallSliced does the identity check and the slicing; the child release below runs
        // for whatever object is passed.
        base.BallSliced(slicedBall);

        if (this.transform != null)
        {
            // Backwards, as unparenting moves the later children down. The freed knives get their
            // timed destroy, as they no longer go with the boss.
            for (int i = this.transform.childCount - 1; i >= 0; i--)
            {
                if (this.transform.GetChild(i).GetComponent<Rigidbody>())
                {
                    // Only children with a 3D Rigidbody are released, and they stop being
                    // kinematic so that gravity and collisions act on them.
                    this.transform.GetChild(i).GetComponent<Rigidbody>().isKinematic = false;
                    this.transform.GetChild(i).GetComponent<DestroyGameObjectAfterTime>().enabled = true;
                    this.transform.GetChild(i).parent = null;
                }
            }
        }
    }
    #endregion
    #region Unity Methods
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        autoMoveAndRotate = this.GetComponent<AutoMoveAndRotate>();
        // Must follow base.Start, which is what sets rotationSpeed from GameManager.
        defaultRotationSpeed = rotationSpeed;
    }

    protected override void Update()
    {
        base.Update();
        // Runs every frame after the base orbit step, but the type's setup happens only on frames
        // where rotationValuesUpdated is false.
        UpdateBossBallRotation();
    }
    #endregion

    #region Sprite Methods
    public override void SetBallSprite(BallSpecificData newBallSprites)
    {
        spriteRenderer.sprite = newBallSprites.fullBallSprite;
        // Kept so UpdateBossBallRotation can read the movement type and multipliers; until this is
        // set, the boss does no type-specific movement.
        m_bossBallSprites = newBallSprites;
        // The base overload then sets the two half sprites.
        base.SetBallSprite(newBallSprites);
    }

    #endregion
    #region Boss Behaviour
    void UpdateBossBallRotation()
    {
        if (m_bossBallSprites == null)
            return;

        switch (m_bossBallSprites.bossBallType)
        {
            case BossBallType.SIMPLEROTATE:

                if (rotationValuesUpdated == false)
                {
                    // Set once per hit: a multiplier of 1.5 gives a spin of 300 degrees per second
                    // and an orbit of 150. These values ignore changeDirection.
                    autoMoveAndRotate.rotateDegreesPerSecond.value.z = 200f * m_bossBallSprites.rotationSpeedMultiplier;
                    rotationSpeed = 100f * m_bossBallSprites.rotationSpeedMultiplier;
                    rotationValuesUpdated = true;
                }

                break;

            case BossBallType.SLOWONEDIRECTIONAL:

                if (rotationValuesUpdated == false)
                {
                    // Starts the fast/slow Invoke cycle; BallHit cancels it, and the next frame
                    // restarts it in the new direction.
                    IncreaseSpeed();
                    rotationValuesUpdated = true;
                }

                break;

            case BossBallType.HIDEANDSEEK:

                if (rotationValuesUpdated == false)
                {
                    // After each hit a new coroutine starts; BallHit has stopped the older one.
                    StartCoroutine(IncreaseRotationHSRoutine(hide:true));
                    rotationValuesUpdated = true;
                }

                break;

            case BossBallType.RANDOMROTATE:

                if (rotationValuesUpdated == false)
                {
                    // Runs the same cycle as HIDEANDSEEK, but the boss stays visible and on its
                    // orbit.
                    StartCoroutine(IncreaseRotationHSRoutine(hide: false));

                    rotationValuesUpdated = true;
                }

                break;


            case BossBallType.SELFROTATE:

                if (rotationValuesUpdated == false)
                {
                    // hide keeps its default of true here, so this type also hides and jumps to a
                    // new point each cycle.
                    StartCoroutine(IncreaseRotationHSRoutine(selfRotationOnly:true));

                    rotationValuesUpdated = true;
                }

                break;

            default:
                break;
        }
    }

    void IncreaseSpeed()
    {
        print("FAST");

        // The sign follows changeDirection, and the multiplier scales both ways.
        rotationSpeed = (changeDirection == true ? defaultRotationSpeed : -defaultRotationSpeed) * m_bossBallSprites.rotationSpeedMultiplier;

        // Self-spin matches the orbit speed: a default of 60, a multiplier of 2 and
        // changeDirection false give -120 for both.
        autoMoveAndRotate.rotateDegreesPerSecond.value.z = rotationSpeed;
        // Invoke calls by method name, so renaming SlowDown or IncreaseSpeed breaks the cycle
        // without an error. The delay is random, between fastSpeedTime and twice that.
        Invoke("SlowDown", Random.Range(m_bossBallSprites.fastSpeedTime , m_bossBallSprites.fastSpeedTime * 2));
    }

    void SlowDown()
    {
        print("SLOW");

        // Divides the current speed and keeps its sign: -120 with a divider of 3 becomes -40.
        rotationSpeed = rotationSpeed / m_bossBallSprites.slowDownSpeedDivider;

        autoMoveAndRotate.rotateDegreesPerSecond.value.z = rotationSpeed;

        // Loops back to IncreaseSpeed, which recomputes the speed from defaultRotationSpeed
        // instead of the slowed value.
        Invoke("IncreaseSpeed", Random.Range(m_bossBallSprites.slowDownTime, m_bossBallSprites.slowDownTime * 2));
    }

    IEnumerator IncreaseRotationHSRoutine(bool selfRotationOnly = false, bool hide = true)
    {
        while (true)
        {
            // Integer Random.Range excludes the maximum, so this is 0 or 1, giving an even chance
            // of each direction.
            int rand = Random.Range(0, 2);

            if (rand == 0)
                changeDirection = true;
            else
                changeDirection = false;

            // Shows the boss again after the previous cycle hid it.
            if (hide)
                EnableSprites(true);

            if (selfRotationOnly)
            {
                // The orbit stops, and the boss only spins in place at five times the default
                // speed.
                rotationSpeed = 0f;
                autoMoveAndRotate.rotateDegreesPerSecond.value.z = changeDirection == true ? defaultRotationSpeed * 5 : -defaultRotationSpeed * 5;
            }
            else
            {
                // The orbit slows from its current value and keeps that value's sign, while the
                // spin takes the new direction.
                rotationSpeed = rotationSpeed / m_bossBallSprites.slowDownSpeedDivider;
                autoMoveAndRotate.rotateDegreesPerSecond.value.z = changeDirection == true ? defaultRotationSpeed : -defaultRotationSpeed;
            }
            

            // The slow phase lasts 3 seconds, the fast phase 2, and the optional hidden phase 1.5,
            // so a cycle takes 5 or 6.5 seconds.
            yield return new WaitForSeconds(3.0f);

            if (selfRotationOnly)
            {
                rotationSpeed = 0f;
                autoMoveAndRotate.rotateDegreesPerSecond.value.z = changeDirection == true ? defaultRotationSpeed *5 : -defaultRotationSpeed * 5;
            }
            else
            {
                rotationSpeed = (changeDirection == true ? defaultRotationSpeed : -defaultRotationSpeed) * m_bossBallSprites.rotationSpeedMultiplier;
                autoMoveAndRotate.rotateDegreesPerSecond.value.z = rotationSpeed;
            }

            yield return new WaitForSeconds(2.0f);

            if (hide)
            {
                EnableSprites(false);

                // While hidden, the boss moves to a random point on the level's circle around the
                // orbit centre, so it reappears somewhere new.
                Vector3 centrePos = GameManager.instance.ballRotateAroundTarget.position;
                Vector3 circlePoint = HelperClass.RandomCircle(centrePos, GameManager.instance.levelManager.levelInfo.circleRadius);
                this.transform.position = circlePoint;

                yield return new WaitForSeconds(1.5f);
            }
        }
    }

    /// <summary>
    /// Shows or hides the boss and its Rigidbody children.
    /// </summary>
    void EnableSprites(bool enable)
    {
        spriteRenderer.enabled = enable;
        reactionSpriteImage.enabled = enable;

        // Knives are found as children with a 3D Rigidbody, the same test BallSliced uses to
        // release them.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (this.transform.GetChild(i).GetComponent<Rigidbody>())
            {
                this.transform.GetChild(i).gameObject.SetActive(enable);
            }
        }
    }
    #endregion

    /// <summary>
    /// Exposes the collider that the base class sized in Start.
    /// </summary>
    public CircleCollider2D GetCollider()
    {
        return m_CircleCollider;
    }
    #endregion

}
