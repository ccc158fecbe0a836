/*
 * Drives a demon's fire light and its death visuals from mob.hp. While the mob is alive and
 * lightUp has been called, the light grows 1% per frame toward caps. Once hp drops to 0 or below,
 * the model is tinted once and emission stops, and the light then decays and is destroyed.
 */
using UnityEngine;

public class DemonDeathFader : MonoBehaviour {

    public GameObject fire;
    public GameObject model;
    public bool fizzle = true;
    public Mob mob;
    private Light fireLight;
    private ParticleEmitter particles;
    private bool darkening;
    private bool lighted;

    public void lightUp()
    {
        lighted = true;
        // Uses the emitter found in Start, so fire must be set before lightUp is called.
        particles.maxSize = 1f;
        SoundPlayer.Play3DSound("NewGame/SFX/sfx_firetrap", 1, 4, this.gameObject.transform.position, "fire_trap");
    }

    private void Start()
    {
        if (fire != null)
        {
            fireLight = fire.light;
            particles = fire.GetComponent<ParticleEmitter>();
        }   
    }

    private void Update()
    {
        if (mob.hp <= 0)
        {
            // The darkening flag makes the tint, sound and emission stop happen only once, while
            // the decay below runs every frame.
            if (!darkening)
            {
                darkening = true;
                // Exploded mobs get the exploded colour; others may fizzle and get the dead
                // colour. Either tint runs over 1.5 s.
                if (mob.exploded)
                {
                    iTween.ColorTo(model, Colours.DEMON_EXPLODED, 1.5f);
                }
                else
                {
                    if (fizzle)
                    {
                        SoundPlayer.Play3DSound("NewGame/Enemy/mob_skl_mage_fizzle", 2, 2, this.gameObject.transform.position, "default");
                    }
                    iTween.ColorTo(model, Colours.DEMON_DEAD, 1.5f);
                }
                if (particles != null)
                {
                    particles.emit = false;
                }
            }
            if (fireLight != null)
            {
                // At 5% per frame, an intensity of 6 falls to 0.1 in about 80 frames, since
                // ln(60)/0.0513 ≈ 80, and the light is then destroyed.
                fireLight.intensity *= 0.95f;
                if (fireLight.intensity <= 0.1f)
                {
                    Destroy(fireLight);
                    fireLight = null;
                }
            }
        }
        else
        {
            if (lighted && fireLight != null)
            {
                // Growth stops once the value reaches its cap, though the last step can overshoot
                // slightly, for example 5.99 becomes about 6.05. A value of 0 never grows.
                if (fireLight.intensity < 6f)
                {
                    fireLight.intensity *= 1.01f;
                }
                if (fireLight.range < 3f)
                {
                    fireLight.range *= 1.01f;
                }
            }
        }
    }
}
