/*
 * Logs the name, tag and layer number of anything this object's 2D colliders hit or enter as a
 * trigger.
 */
using UnityEngine;

public class PrintNameOfOtherObjectOnCollision : MonoBehaviour
{
	void OnCollisionEnter2D (Collision2D collision)
    {
        print("Collided with: " + collision.gameObject.name + "tag: " + collision.gameObject.tag+ "Layer: " + collision.gameObject.layer);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        print("Triggered with: " + other.gameObject.name + "tag: " + other.gameObject.tag + "Layer: " + other.gameObject.layer);
    }
}
