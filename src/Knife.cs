/*
 * Spins the player's knife about its z axis and, on a click while firing is allowed, stops the
 * spin and launches the knife along its local up direction. Trigger contacts decide the outcome of
 * a shot: touching a simple ball marks it sliced and raises the slice event, and reaching the
 * outer boundary raises either the missed or the successful-hit event, whose handlers here stop
 * the knife and let it spin again. Hitting a boss knife knocks the knife away under physics with
 * firing off until IncreaseKnifeRotation restores it. All coordination runs through EventMaster
 * events subscribed while enabled.
 */
using UnityEngine;

public class Knife : MonoBehaviour
{
    // Movement
    public bool canRotate = true;
    public float moveSpeed = 20f;
    public bool canFire;

    // Scales
    public float mainMenuScale;
    public float gameplayScale;

    private bool knifeFired;
    private bool ballSliced;
    private bool ballMissed;

    /// <summary>
    /// Seconds the doubled rotation speed lasts after IncreaseKnifeRotation before
    /// ResetRotationSpeed halves it again.
    /// </summary>
    public float speedCoolDownTime = 2f;

    // Bounce Mechanism
    public float forceMultiplier = 300f;
    public float torqueMultiplier = 10f;
    public float torqueRotationMultiplier = 20f;

    /// <summary>
    /// Degrees per second around rotationAxis; Start replaces it with GameManager's knifeSpeed.
    /// </summary>
    private float rotationSpeed = 110f;
    private Vector3 rotationAxis = new Vector3(0, 0, 1);

    private Rigidbody2D m_rigidbody2D;
    private Vector3 screenPoint;
    private BoxCollider2D boxCollider2D;
    private SpriteRenderer m_SpriteRenderer;
    [HideInInspector]
    public KnifeItemData knifeData;

    // Colliders and layers
    public int ignoreCollisionLayer;
    public int defaultLayer;
    private EventMaster eventMaster;

    private void OnEnable()
    {
        // The EventMaster is looked up on the object tagged as game controller each time the knife
        // is enabled, so that object must exist at that moment.
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();

        eventMaster.knifeButtonClickedEvent += UpdateKnife;
        eventMaster.ballSlicedEvent += BallSliced;
        eventMaster.ballMissedEvent += BallMissed;
        eventMaster.ballHItSuccessfull += HitSuccessfull;
        eventMaster.collidedWithBossKnife += CollidedWithBossKnife;
        eventMaster.gameOverEvent += DisableKnifeFiring;
        eventMaster.bossFightStartedEvent += BossFightStarted;
        eventMaster.waveCompleteEvent += DisableKnifeFiring;
        eventMaster.knifeOnNextWaveEvent += EnableKnifeFiring;
    }

    private void OnDisable()
    {
        eventMaster.knifeButtonClickedEvent -= UpdateKnife;
        eventMaster.ballSlicedEvent -= BallSliced;
        eventMaster.ballMissedEvent -= BallMissed;
        eventMaster.ballHItSuccessfull -= HitSuccessfull;
        eventMaster.collidedWithBossKnife -= CollidedWithBossKnife;
        eventMaster.gameOverEvent -= DisableKnifeFiring;
        eventMaster.bossFightStartedEvent -= BossFightStarted;
        eventMaster.waveCompleteEvent -= DisableKnifeFiring;
        eventMaster.knifeOnNextWaveEvent -= EnableKnifeFiring;
    }

    /// <summary>
    /// Applies the knife chosen in the selection menu; a locked knife's data is still stored, but
    /// the displayed sprite stays as it was.
    /// </summary>
    private void UpdateKnife(KnifeItem knifeItem)
    {
        knifeData = knifeItem.knifeData;
        if (!knifeData.isLocked)
        {
            m_SpriteRenderer.sprite = knifeData.knifeSprite;
        }
    }

    private void BallSliced(GameObject slicedBall)
    {
    }

    private void BallMissed()
    {
        m_rigidbody2D.velocity = new Vector2(0f, 0f);
        // After a failed level the knife stays still instead of resuming its spin.
        if (!GameManager.instance.levelManager.levelInfo.isLevelFailed)
        {
            canRotate = true;
        }
    }

    private void HitSuccessfull()
    {
        m_rigidbody2D.velocity = new Vector2(0f, 0f);
        if (!GameManager.instance.levelManager.levelInfo.isLevelFailed)
        {
            canRotate = true;
        }
    }

    private void CollidedWithBossKnife()
    {
        print("Fall NOw!! CWBossKnife");
    }

    private void BossFightStarted()
    {
        ballSliced = false;
        canRotate = true;
        canFire = true;
    }

    private void DisableKnifeFiring()
    {
        canFire = false;
    }

    private void EnableKnifeFiring()
    {
        canFire = true;
    }

    void Start()
    {
        ignoreCollisionLayer = LayerMask.NameToLayer(GlobalStringsContainer.IGNORECOLLISIONLayer);
        defaultLayer = LayerMask.NameToLayer(GlobalStringsContainer.UILayer);
        rotationSpeed = GameManager.instance.knifeSpeed;
        screenPoint = new Vector3(0f, 0f, 0f);
        m_rigidbody2D = GetComponent<Rigidbody2D>();
        boxCollider2D = GetComponent<BoxCollider2D>();
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (canRotate)
        {
            transform.Rotate(rotationAxis, Time.deltaTime * rotationSpeed);
        }

        if (Input.GetMouseButtonDown(0) && canFire)
        {
            // Only the first click of a shot raises knifeFiredEvent, because canRotate is cleared
            // just below; later clicks while the knife is in flight only re-set its velocity along
            // its current up direction.
            if (canRotate)
            {
                eventMaster.knifeFiredEvent();
            }
            canRotate = false;
            m_rigidbody2D.velocity = transform.up * moveSpeed;

        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == GlobalStringsContainer.SIMPLEBALLTAG)
        {
            ballSliced = true;
            eventMaster.ballSlicedEvent(other.gameObject);
        }

        if (other.gameObject.tag == GlobalStringsContainer.OUTERBOUNDARY)
        {
            // Reaching the boundary ends a shot: with no slice during the flight the miss event
            // fires, otherwise the hit event; both flags are then cleared for the next shot.
            if (!ballSliced)
            {
                ballMissed = true;
                eventMaster.ballMissedEvent();
            }
            else if (ballSliced)
            {
                eventMaster.ballHItSuccessfull();
            }
            ballSliced = false;
            ballMissed = false;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == GlobalStringsContainer.BOSSBALLTAG)
        {
            // The contact point is reported only when the collision supplies at least one contact.
            if (collision.contacts.Length > 0)
            {
                eventMaster.bossBallHitEvent(collision.gameObject, collision.contacts[0].point);
            }

            GameManager.instance.playerData.ResetPlayerPosition();
        }

        if (collision.gameObject.tag == GlobalStringsContainer.BOSSKNIFE)
        {
            if (eventMaster.collidedWithBossKnife != null)
            {
                eventMaster.collidedWithBossKnife();
            }

            canRotate = true;


            // A dynamic body is needed for the impulse and torque below to act on the knife.
            m_rigidbody2D.bodyType = RigidbodyType2D.Dynamic;

            Vector2 dir = transform.position - collision.transform.position;
            dir.Normalize();
            m_rigidbody2D.velocity = dir;

            // Example with the default multipliers: knife at (0,2) and boss knife at (0,0) give
            // dir (0,1); a roll of 0 adds (1,0) for (1,1), a roll of 1 gives (-1,1); the impulse
            // is dir times 300 times this frame's deltaTime, and the torque is dir.x times 10
            // times 20, so plus or minus 200.
            int randomNumber = Random.Range(0, 2);
            dir += (randomNumber == 0) ? new Vector2(1, 0f) : new Vector2(-1, 0f);

            m_rigidbody2D.AddForce(dir * forceMultiplier * Time.deltaTime, ForceMode2D.Impulse);
            m_rigidbody2D.AddTorque(dir.x * torqueMultiplier * torqueRotationMultiplier);
            // With the layer switched to the ignore-collision layer and firing off, the knife
            // stays out of play until IncreaseKnifeRotation restores the default layer, kinematic
            // body and firing.
            gameObject.layer = ignoreCollisionLayer;
            canFire = false;
        }
    }

    /// <summary>
    /// Puts the knife back into its aiming state: zero velocity, kinematic body, solid collider on
    /// the default layer, firing and spinning on, and twice the rotation speed for
    /// speedCoolDownTime seconds.
    /// </summary>
    public void IncreaseKnifeRotation()
    {
        m_rigidbody2D.velocity = new Vector2(0, 0);
        m_rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
        m_rigidbody2D.simulated = true;

        rotationSpeed *= 2f;
        canFire = true;
        canRotate = true;
        boxCollider2D.isTrigger = false;
        gameObject.layer = defaultLayer;
        // Each call schedules its own halving, so two calls within the cooldown give four times
        // the speed, and the two later halvings bring it back to the original value.
        Invoke("ResetRotationSpeed", speedCoolDownTime);
    }

    void ResetRotationSpeed()
    {
        rotationSpeed /= 2f;
    }

    /// <summary>
    /// Sets a uniform scale from mainMenuScale; SetGamePlayScale does the same with gameplayScale.
    /// </summary>
    public void SetMainMenuScale()
    {
        transform.localScale = new Vector3(mainMenuScale, mainMenuScale, mainMenuScale);
    }

    public void SetGamePlayScale()
    {
        transform.localScale = new Vector3(gameplayScale, gameplayScale, gameplayScale);
    }

}
