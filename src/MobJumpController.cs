/*
 * Turns a jump request into a jump and a landing on the physics tick, only while the mob is
 * activated and not frozen. isJumping is a one-tick request: it is cleared each tick and starts a
 * jump only when the mob is grounded, setting jumpForce and didJump. After JUMP_COOLDOWN the
 * controller checks for ground again and treats the first grounded tick as the landing. Both
 * take-off and landing play footstep sounds for an avatar and shake the camera when this object is
 * named avatar.
 */
using UnityEngine;

public class MobJumpController : MonoBehaviour
{
	private const float JUMP_COOLDOWN = 0.1f;
	
	public bool isJumping;
	public bool didJump;
	public float durationSinceLastJumped;
	public float jumpForce;
	public float jumpForceV = 3f;                // For speed.
	
	private Mob mob;
	
	private MobSoundController sound;
	
	private bool avatar;
	
	// Use this for initialization
	void Start ()
	{
		if (name == "avatar")
		{
			avatar = true;
		}
		
		mob = gameObject.GetComponent<Mob>();
		sound = gameObject.GetComponent<MobSoundController>();
	}
	
	void FixedUpdate ()
	{
		if (mob.activated && mob.frozen == false)
		{
			if (isJumping)
			{
				// Cleared even when the jump fails, so an airborne request is dropped, not queued.
				isJumping = false;
								
				if (isGrounded())
				{
					didJump = true;
					durationSinceLastJumped = 0f;					
					jumpForce = jumpForceV;
					playJumpSound();
					
					if (avatar == true) {
                        Shake.nano();
                    }					
				}
			}
			
			if (didJump)
			{
                durationSinceLastJumped += Time.fixedDeltaTime;
				
				// Waits 0.1 s before looking for ground, so the take-off tick itself is not taken
				// as a landing.
				if (durationSinceLastJumped >= JUMP_COOLDOWN)
				{					
					if (isGrounded())
					{				
						didJump = false;	
						playJumpSound();
						
						if (avatar == true) {
                            Shake.tiny();
                        }
					}
				}
			}
		}
	}
	
	private void playJumpSound()
	{
		if (sound != null && mob.avatar == true)
		{
			// Two random run footsteps are layered for a heavier sound.
			for (int i = 0; i < 2; i++)
			{			
			    SoundPlayer.Play3DSound(sound.footstepRunSoundsPrefix, 1, sound.numFootstepSounds, gameObject.transform.position, 
				    "default", 0.0, true, -1f, -1f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f);
			}
		}
	}
	
	public bool isGrounded()
	{
		// Casts down from 0.03 above the feet for JUMP_COOLDOWN (0.1) units, so ground up to 0.07
		// below the feet counts, but only walls and floors.
		return Physics.Raycast(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.03f, gameObject.transform.position.z), 
			-Vector3.up, JUMP_COOLDOWN, LayerMaskHelper.OnlyIncluding(new int[] {
			Layers.Wall, 
			Layers.Floor
		}));
	}
}
