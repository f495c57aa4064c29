/*
 * Keeps the player transform with the position and rotation it had when SetPlayer ran, which must
 * happen before the other methods. ResetPlayerPosition returns the player to that pose, and
 * EnablePlayerSprite toggles its sprite.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    private Transform player;

    private Vector3 playerDefaultPosition;

    private Quaternion playerDefaultRotation;

    public void SetPlayer(Transform player)
    {
        this.player = player;
        playerDefaultPosition = player.position;
        playerDefaultRotation = player.rotation;
    }

    public void ResetPlayerPosition()
    {
        // The player is switched off while its pose is restored and IncreaseKnifeRotation runs,
        // then switched on again, so its components go through OnDisable and OnEnable.
        player.gameObject.SetActive(value: false);
        player.position = playerDefaultPosition;
        player.rotation = playerDefaultRotation;
        player.GetComponent<Knife>().IncreaseKnifeRotation();
        player.gameObject.SetActive(value: true);
    }

    public void EnablePlayerSprite(bool enable)
    {
        // A player without a SpriteRenderer is left unchanged.
        if (player.GetComponent<SpriteRenderer>())
        {
            player.GetComponent<SpriteRenderer>().enabled = enable;
        }
    }
}
