/*
 * Holds a ball's two half-sprite transforms and releases them as free physics bodies when the ball
 * is sliced.
 */
using System;
using UnityEngine;

[Serializable]
public class BallSpriteTransforms
{
    public Transform sprite1;
    public Transform sprite2;

    public Vector3 leftSpriteOffset;
    public Vector3 rightSpriteOffset;

    public float forceMultiplier = 2;

    public void DebugForceDirection()
    {
    }

    /// <summary>
    /// Each half needs a Rigidbody2D, SpriteRenderer and DestroyGameObjectAfterTime. The bodies
    /// turn dynamic, are unparented, shown, given their timed destroy, and pushed apart by one
    /// impulse each: sprite1 along its negative right axis, sprite2 along its positive one, of size
    /// forceMultiplier.
    /// </summary>
    public void UpdateSlicedSprites()
    {
        Rigidbody2D sprite1rigidbody = sprite1.GetComponent<Rigidbody2D>();
        Rigidbody2D sprite2rigidbody = sprite2.GetComponent<Rigidbody2D>();

        sprite1rigidbody.bodyType = RigidbodyType2D.Dynamic;
        sprite2rigidbody.bodyType = RigidbodyType2D.Dynamic;

        sprite1rigidbody.transform.parent = null;
        sprite2rigidbody.transform.parent = null;

        sprite1.GetComponent<SpriteRenderer>().enabled = true;
        sprite2.GetComponent<SpriteRenderer>().enabled = true;

        sprite1.GetComponent<DestroyGameObjectAfterTime>().enabled = true;
        sprite2.GetComponent<DestroyGameObjectAfterTime>().enabled = true;

        sprite1rigidbody.AddForce(-sprite1.right * forceMultiplier, ForceMode2D.Impulse);
        sprite2rigidbody.AddForce(sprite2.right * forceMultiplier, ForceMode2D.Impulse);
    }
}
