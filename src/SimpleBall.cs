/*
 * A plain ball that keeps the base behaviour and destroys itself once sliced; its other overrides
 * only call the base versions.
 */
using UnityEngine;

public class SimpleBall : Ball
{
    #region Custom Methods
    #region Unity Methods
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void SetBallSprite(BallSprites newBallSprites)
    {
        base.SetBallSprite(newBallSprites);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void BallMissed()
    {
        base.BallMissed();
    }

    public override void BallSliced(GameObject slicedBall)
    {
        base.BallSliced(slicedBall);

        if (slicedBall == this.gameObject)
        {
            // Runs after the base slice has unparented the halves and particles, so those survive;
            // Destroy takes effect at the end of the frame.
            Destroy(this.gameObject);
        }
    }
    #endregion
    #endregion
}
