/*
 * Collectible gem whose model spins every physics step. The one-time rise() stores a hash of the
 * gem index and device uuid in PlayerPrefs, speeds up the spin and flare, lifts the gem and shows
 * the collected count.
 */
using UnityEngine;

public class Bitgem : MonoBehaviour
{

#pragma warning disable 0649
    public LensFlare flare;
    public int hit;

    public GameObject model;
    public bool speedUp;
    public LightFader fader;
#pragma warning restore 0649

    private const float ROTATE_SPEED = 1f;
    public float rotationSpeed = ROTATE_SPEED;
    public int bitgemIndex;
    private bool rising;

    private void Start()
    {
    }

    private void FixedUpdate()
    {
        if (model != null)
        {
            if (speedUp)
            {
                // Speed grows by 0.1 degrees per physics step with no cap, and the flare brightens
                // alongside it.
                rotationSpeed += 0.1f;
                if (flare != null)
                {
                    flare.brightness += 0.004f;
                }
            }

            model.transform.Rotate(Vector3.up, rotationSpeed);
        }
    }

    public void rise()
    {
        // The rising flag makes repeated calls do nothing.
        if (!rising)
        {
            _Steam.setSimpleAchievement("ACH_GEM");
            rising = true;
            // gemCount only checks indices 1 to 10, so bitgemIndex must be in that range to count.
            PlayerPrefs.SetString("Gem" + bitgemIndex, MD5.sum(bitgemIndex + _TinyKeepMain.uuid + "TinyKeepBitgemSecret"));
            speedUp = true;
            fader.targetIntensity = 8f;
            Shake.big();
            SoundPlayer.Play3DSound("NewGame/SFX/sfx_magic_door_open", 1, 1, this.gameObject.transform.position, "default");
            iTween.MoveBy(gameObject, iTween.Hash("amount", Vector3.up * 10f, "time", 2f, "easetype", "easeInCubic", "delay", 0f));
            MessageScreen.post("[W]" + gemCount() + "/10", 1, 2, 0.5f, false);
        }
    }

    public static int gemCount()
    {
        var count = 0;
        // Recomputes the hash for each index and counts the stored values that match it.
        for (int i = 1; i <= 10; i++)
        {
            if (PlayerPrefs.GetString("Gem" + i) == MD5.sum(i + _TinyKeepMain.uuid + "TinyKeepBitgemSecret"))
            {
                count++;
            }
        }
        return count;
    }
}
