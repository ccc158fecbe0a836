/*
 * Collects a coin when the player touches it: plays the pickup sound, credits coinValue to the
 * player's MobBehaviourController, doubled on mobile, and destroys the coin.
 */
using UnityEngine;

public class CoinDrop : MonoBehaviour
{
    public int coinValue = 1;
    
    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Player")
        {
            SoundPlayer.Play3DSound("NewGame/SFX/sfx_coins_pickup", 1, 9, gameObject.transform.position, "default", 0, true, -1, 0, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);

			int multipleAmount = 1;
			if (_TinyKeepMain.isMobile())
			{
				multipleAmount = 2;
			}
            c.attachedRigidbody.gameObject.GetComponent<MobBehaviourController>().getCoin(coinValue * multipleAmount);

            Destroy(gameObject);
        }
    }
}
