/*
 * Base behaviour for a target ball that orbits a shared centre until a slice event names it, then
 * splits into two physics halves and a burst of tinted particles. OnEnable subscribes to the slice
 * and miss events on the EventMaster found by tag, and OnDisable removes those handlers, so that
 * tagged object must exist. Awake gathers the particle systems, Start sizes the collider from the
 * sprite, and Update moves the ball along its orbit at a speed read from GameManager.
 * SetBallSprite supplies the sprite and particle colour before slicing, and subclasses override
 * the virtual hooks.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour
{

    #region Declerations
    /// <summary>
    /// Set when the first matching slice is handled, so later slice events for this ball do
    /// nothing.
    /// </summary>
    bool ballSliced;

    public BallSpriteTransforms ballSpriteTransforms; // the sprites that are spawed after ball is sliced

    public Transform ballSliceTextTransform;

    public GameObject ballParticles;
    /// <summary>
    /// Holds the root particle system and those on direct children; grandchildren are not
    /// collected.
    /// </summary>
    List<ParticleSystem> allBallSplashParticles;
    int totalParticlesCount;

    protected SpriteRenderer spriteRenderer;
    protected CircleCollider2D m_CircleCollider;
    Texture2D spriteTexture;
    /// <summary>
    /// Sampled from the full sprite by SetBallSprite(BallSprites) and applied to every collected
    /// particle system when the ball is sliced.
    /// </summary>
    public Color pixelColor;

    protected float rotationSpeed = 60f;

    public float colliderReductionOffset = 0.65f;

    public bool canRotateAroundTarget = true;

    Transform rotateAroundTarget;

    EventMaster eventMaster;
    #endregion

    #region Custom Methods
    #region Game Status Events
    protected virtual void OnEnable()
    {
        eventMaster = (GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER)).GetComponent<EventMaster>();
        eventMaster.ballSlicedEvent += BallSliced;
        eventMaster.ballMissedEvent += BallMissed;
    }

    protected virtual void OnDisable()
    {
        eventMaster.ballSlicedEvent -= BallSliced;
        eventMaster.ballMissedEvent -= BallMissed;
    }

    protected virtual void BallMissed()
    {
    }

    public virtual void BallSliced(GameObject slicedBall)
    {
        // Every ball receives every slice event, so the sender is compared with this object, and
        // the flag drops duplicate events.
        if (slicedBall == this.gameObject && ballSliced == false)
        {
            if (PlayerPrefManager.VIBRATION == 1)
            {
                Handheld.Vibrate();
            }

            // Turns the ball, and with it the still-parented halves, to the player's orientation
            // before they are released and pushed apart.
            transform.up = GameManager.instance.player.transform.up;

            SliceBall();
            ballSliced = true;
        }
    }
    #endregion
    #region Unity Methods
    protected virtual void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        m_CircleCollider = GetComponent<CircleCollider2D>();

        allBallSplashParticles = new List<ParticleSystem>();

        if(ballParticles.GetComponent<ParticleSystem>())
        {
            allBallSplashParticles.Add(ballParticles.GetComponent<ParticleSystem>());
        }

        // Only direct children are scanned, and children without a ParticleSystem are skipped.
        for (int i = 0; i < ballParticles.transform.childCount; i++)
        {
            ParticleSystem tempPS = ballParticles.transform.GetChild(i).GetComponent<ParticleSystem>();

            if (tempPS != null)
            {
                allBallSplashParticles.Add(tempPS);
            }
        }

        totalParticlesCount = allBallSplashParticles.Count;
    }

    protected virtual void Start()
    {
        // Orbit speed in degrees per second, shared by all balls through GameManager; BossBall
        // later keeps this value as its default speed.
        rotationSpeed = GameManager.instance.ballSpeed;
        rotateAroundTarget = GameManager.instance.ballRotateAroundTarget;

        //Collider Radius reduction so that ball doesnt slice unless player presses it
        Vector3 scale = spriteRenderer.sprite.bounds.extents;
        // Takes the larger half-extent so the circle covers the sprite, then shrinks it: extents
        // (1.2, 1.0) give 1.2 - 0.65 = 0.55. A sprite assigned after Start does not resize the
        // collider.
        m_CircleCollider.radius = scale.x > scale.y ? scale.x : scale.y;
        m_CircleCollider.radius -= colliderReductionOffset;
    }

    protected virtual void Update()
    {
        // Nothing moves until GameManager provides a centre.
        if (rotateAroundTarget == null)
            return;

        if (canRotateAroundTarget)
            transform.RotateAround(rotateAroundTarget.position, new Vector3(0f, 0f, -1f), Time.deltaTime * rotationSpeed);

        if (ballSpriteTransforms != null)
        {
            ballSpriteTransforms.DebugForceDirection();
        }
    }
    #endregion

    #region Ball Slice Methods
    public void SliceBall()
    {
        // Hides the whole ball and stops further collider hits, because the halves take its place.
        if (spriteRenderer != null)
            spriteRenderer.enabled = false;

        if (m_CircleCollider != null)
            m_CircleCollider.enabled = false;

        ballSpriteTransforms.UpdateSlicedSprites();

        if (ballParticles != null)
        {
            SetParticlesColor(pixelColor);
            ballParticles.SetActive(true);

            // Unparented so the particles keep playing where they are when the ball moves on or is
            // destroyed.
            ballParticles.transform.parent = null;
        }
    }

    void SetParticlesColor(Color newColor)
    {
        for (int i = 0; i < totalParticlesCount; i++)
        {
            var main = allBallSplashParticles[i].main;
            main.startColor = newColor;
        }
    }
    #endregion

    #region Set Sprites Methods

    public virtual void SetBallSprite(BallSprites newBallSprites)
    {
        spriteRenderer.sprite = newBallSprites.fullBallSprite;
        spriteTexture = spriteRenderer.sprite.texture;
        // Samples the texture at the sprite's pivot coordinates; GetPixel needs the texture to be
        // readable.
        pixelColor = spriteTexture.GetPixel((int)spriteRenderer.sprite.pivot.x, (int)spriteRenderer.sprite.pivot.y);

        ballSpriteTransforms.sprite1.GetComponent<SpriteRenderer>().sprite = newBallSprites.sprite1;
        ballSpriteTransforms.sprite2.GetComponent<SpriteRenderer>().sprite = newBallSprites.sprite2;
    }

    /// <summary>
    /// Swaps only the two half sprites, leaving the full sprite and particle colour unchanged, and
    /// skips a half whose transform is unset.
    /// </summary>
    public virtual void SetBallSprite(BallSpecificData ballData)
    {
        if (ballSpriteTransforms.sprite1 != null)
        {
            ballSpriteTransforms.sprite1.GetComponent<SpriteRenderer>().sprite = ballData.sprite1;
        }

        if (ballSpriteTransforms.sprite2 != null)
        {
            ballSpriteTransforms.sprite2.GetComponent<SpriteRenderer>().sprite = ballData.sprite2;
        }
    }
    #endregion

    #endregion
}
