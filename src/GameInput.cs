/*
 * Reads keyboard, mouse, joystick and touch input each frame and turns it into calls on the
 * avatar's MobBehaviourController, or into map, guide, pause and camera-pitch signals for
 * GameEngine. On mobile without a joystick, a finger that starts on the left half of the screen
 * acts as a floating d-pad and one on the right half turns the avatar. The public didTouch flags
 * are set from outside and consumed in the next Update. While GameEngine keeps paused set, Update
 * only zeroes turning and handles the pause and back keys.
 */
using UnityEngine;
using System.Collections;

public class GameInput : MonoBehaviour
{	
	public GameObject avatar;
	/// <summary>
	/// Reloaded in Start from the mouseSensitivity preference with a default of 5; it also scales
	/// joystick and touch turning.
	/// </summary>
	public float mouseXSensitivity = 5.0f;
	
	public Signal cameraPitchSignal = new Signal();
	public Signal toggleMapSignal = new Signal();
	public Signal pauseGameSignal = new Signal();
	public Signal toggleGuideSignal = new Signal();
	
	private const float MOUSE_Y_SENSITIVITY = 0.1f;
	/// <summary>
	/// Finger travel in pixels that maps to full speed on the touch d-pad.
	/// </summary>
	private const float MOVE_TOUCH_ZONE = 100;
	/// <summary>
	/// Fraction of MOVE_TOUCH_ZONE at which the d-pad sprints: 0.33 × 100 = 33 pixels.
	/// </summary>
	private const float SPRINT_TOUCH_ZONE = 0.33f;
	
	private MobBehaviourController behaviour;
	private MobLookController avatarLook;
	private bool releasedAttack = true;
	/// <summary>
	/// Blocks map, guide and pause handling until releaseGUIButtonCooldown clears it.
	/// </summary>
	private bool guiButtonCooldown = false;
	
	/// <summary>
	/// Set by GameEngine.freezeGame and cleared by unfreezeGame.
	/// </summary>
	public bool paused = false;
	public bool mapped = false;
	public bool guide = false;
	public bool didTouchJump = false;
	public bool didTouchAttack = false;
	public bool didTouchBlockDown = false;
	public bool didTouchBlockUp = false;
	public bool didTouchMap = false;
	public bool didTouchMapOff = false;
	public bool didTouchPause = false;
	public bool resumePause = false;
	
	private GameObject chaseCamera;
	
	/// <summary>
	/// moveFinger and turnFinger each track one finger by fingerId, together with where that finger
	/// started.
	/// </summary>
	private int moveFingerId;
	private bool moveFinger = false;
	private float moveFingerStartX = 0.0f;
	private float moveFingerStartY = 0.0f;
	
	private bool turnFinger = false;
	private int turnFingerId;
	private float turnFingerStartX = 0.0f;
	private float avatarRotationY = 0.0f;
	
	private TinyKeepGUIManager tinyKeepGui;

	void Start()
	{
		behaviour = avatar.GetComponent<MobBehaviourController>();
		avatarLook = avatar.GetComponent<MobLookController>();
		chaseCamera = GameObject.Find("Chase Camera");
		mouseXSensitivity = PlayerPrefs.GetInt("mouseSensitivity", _TinyKeepMain.isMobile() ? 5 : 5);
	}
		
	void Update()
	{
		if (tinyKeepGui == null) tinyKeepGui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
		
		if (!paused && avatar.GetComponent<Mob>().hp > 0)
		{
			// poll input			
			float vertical = cInput.GetAxis("Vertical") + cInput.GetAxis("MenuVertical");
			// Movement and menu axes are summed, and values past ±0.5 snap to full: 1.0 plus 1.0
			// gives 1, while 0.3 passes through unchanged.
			if (vertical > 0.5f) vertical = 1.0f;
			if (vertical < -0.5f) vertical = -1.0f;
			float horizontal = cInput.GetAxis("Horizontal") + cInput.GetAxis("MenuHorizontal");
			if (horizontal > 0.5f) horizontal = 1.0f;
			if (horizontal < -0.5f) horizontal = -1.0f;
			float mouseX = Input.GetAxis("Mouse X") * mouseXSensitivity;
			float joyX = cInput.GetAxis("Joy X") * mouseXSensitivity;
			
			// move dpad
			if (_TinyKeepMain.isMobile() && !isJoystick())
			{
				// Mouse turning is dropped here; turning comes from the right-half touch instead.
				mouseX = 0.0f;
				
				if (Input.touches.Length > 0)
				{
					// get initial finger on left of screen
					if (!moveFinger)
					{
						// Only a touch that begins on the left half claims the d-pad; its start
						// point becomes the centre where the d-pad is drawn.
						foreach (Touch touch in Input.touches)
						{
							if (touch.phase == TouchPhase.Began)
							{
								if (touch.position.x < Screen.width*0.5f)
								{
									moveFinger = true;
									moveFingerId = touch.fingerId;
									moveFingerStartX = touch.position.x;
									moveFingerStartY = touch.position.y;
									tinyKeepGui.game.hud.showDpad(moveFingerStartX, moveFingerStartY, moveFingerStartX, moveFingerStartY);
								}
							}
						}
					}
					// move dpad
					else
					{
						bool stillTouching = false;
						foreach (Touch touch in Input.touches)
						{
							if (touch.fingerId == moveFingerId)
							{
								if (touch.position.x < Screen.width*0.5f)
								{
									stillTouching = true;
									
									// move
									float diffX = touch.position.x - moveFingerStartX;
									// Once either offset reaches 33 pixels the avatar sprints;
									// below that it unsprints.
									float diffY = touch.position.y - moveFingerStartY;
									// Offsets are divided by MOVE_TOUCH_ZONE and clamped to -1..1:
									// a finger 50 pixels right and 150 down gives horizontal 0.5
									// and vertical -1.
									horizontal = Mathf.Max(-1, Mathf.Min(1, Mathf.Sign(diffX) * (Mathf.Abs(diffX) / MOVE_TOUCH_ZONE)));
									vertical = Mathf.Max(-1, Mathf.Min(1, Mathf.Sign(diffY) * (Mathf.Abs(diffY) / MOVE_TOUCH_ZONE)));
									
									// sprint
									if (Mathf.Abs(diffY) >= (MOVE_TOUCH_ZONE*SPRINT_TOUCH_ZONE) || Mathf.Abs(diffX) >= (MOVE_TOUCH_ZONE*SPRINT_TOUCH_ZONE))
										behaviour.sprint();
									else
										behaviour.unsprint();
									
									// clamp
									Vector2 clamped = Vector2.ClampMagnitude(new Vector2(diffX, diffY), MOVE_TOUCH_ZONE);
									// The drawn knob is clamped to a radius of MOVE_TOUCH_ZONE: an
									// offset of (120, 160) is drawn at (60, 80).
									tinyKeepGui.game.hud.showDpad(moveFingerStartX, moveFingerStartY, moveFingerStartX + clamped.x, moveFingerStartY + clamped.y);
								}
							}
						}
						
						// The d-pad is released when its finger lifts or crosses to the right
						// half; the next touch beginning on the left claims it again.
						if (!stillTouching)
						{
							moveFinger = false;
							tinyKeepGui.game.hud.hideDpad();
							behaviour.unsprint();
						}
					}
					
					// get initial finger on right of screen
					if (!turnFinger)
					{
						foreach (Touch touch in Input.touches)
						{
							if (touch.phase == TouchPhase.Began)
							{
								if (touch.position.x > Screen.width * 0.5f)
								{
									turnFinger = true;
									turnFingerId = touch.fingerId;
									turnFingerStartX = touch.position.x;
									// The avatar's yaw at touch start is the base that later drags
									// add to.
									avatarRotationY = behaviour.gameObject.transform.rotation.eulerAngles.y;
								}
							}
						}
					}
					// rotate
					else
					{
						bool stillTouching = false;
						foreach (Touch touch in Input.touches)
						{
							if (touch.fingerId == turnFingerId)
							{
								if (touch.position.x > Screen.width * 0.5f)
								{
									stillTouching = true;
									
									// move
									float diff = (touch.position.x - turnFingerStartX) / (Screen.width * 0.5f);
									// Drag is measured in half-screen widths and gives an absolute
									// yaw: on a 1920-pixel screen, a 96-pixel drag is 0.1, and
									// with sensitivity 5 that adds 0.1 × 5 × 45 = 22.5 degrees to
									// the starting yaw.
									behaviour.turnTo(Quaternion.Euler(0.0f, avatarRotationY + (diff * mouseXSensitivity * 45.0f), 0.0f));
								}
							}
						}
						
						if (!stillTouching)
						{
							turnFinger = false;
						}
					}
				}
				else
				{
					// With no touches, both fingers are released, the d-pad is hidden and sprint
					// ends.
					moveFinger = false;
					turnFinger = false;
					tinyKeepGui.game.hud.hideDpad();
					behaviour.unsprint();
				}
			}
			
			// defend
			if (cInput.GetKeyDown("Defend") || didTouchBlockDown)
			{
				// Touch flags are cleared as they are consumed, so one tap acts once.
				didTouchBlockDown = false;
				behaviour.block();
				// On desktop, blocking or attacking locks the cursor.
				if (!_TinyKeepMain.isMobile()) Screen.lockCursor = true;
			}
			if (cInput.GetKeyUp("Defend") || didTouchBlockUp)
			{
				didTouchBlockUp = false;
				behaviour.unblock();
			}
			
			// interact
			if (cInput.GetKeyDown("Interact"))
				behaviour.interact();
				
			// sprint
			if (cInput.GetKeyDown("Sprint"))
				behaviour.sprint();
			if (cInput.GetKeyUp("Sprint"))
				behaviour.unsprint();
			
			// move
			behaviour.setSpeed(horizontal, vertical);
			
			// move camera
			if (!avatarLook.lookEnabled)
			{
				// Mouse and joystick turning apply only while free look is off.
				behaviour.turn(mouseX, joyX);
				avatarLook.rotation = 0.0f;
			}
			
			// jump
			if (cInput.GetKeyDown("Jump") || didTouchJump)
			{
				didTouchJump = false;
				behaviour.jump();
			}
			
			// attack
			if (cInput.GetKeyDown("Attack") || cInput.GetKeyDown("AltAttack") || didTouchAttack)
			{
				didTouchAttack = false;
				releasedAttack = false;
				behaviour.attack();
				if (!_TinyKeepMain.isMobile()) Screen.lockCursor = true;
			}
			else if (!releasedAttack)
			{
				releasedAttack = true;
			}
			
			// toggle map
			if (!guiButtonCooldown && (cInput.GetKeyDown("Map") || didTouchMap))
			{
				// Opening the map starts a 0.2 cooldown and closes the guide; releasing the key or
				// didTouchMapOff closes the map again.
				if (!mapped)
				{				
					mapped = true;
					didTouchMap = false;
					activateGUIButtonCooldown(0.2f);
					toggleMapSignal.dispatch(true);
					guide = false;
					toggleGuideSignal.dispatch(false);
				}
			}
			if (!guiButtonCooldown && (cInput.GetKeyUp("Map") || didTouchMapOff))
			{
				mapped = false;
				didTouchMapOff = false;
				guide = false;
				toggleMapSignal.dispatch(false);
			}
			// The guide works the same way and closes the map when it opens.
			if (!guiButtonCooldown && cInput.GetKeyDown("Guide") && !guide)
			{
				guide = true;
				activateGUIButtonCooldown(0.2f);
				toggleGuideSignal.dispatch(true);
				mapped = false;
				toggleMapSignal.dispatch(false);
			}
			if (!guiButtonCooldown && cInput.GetKeyUp("Guide"))
			{
				guide = false;
				toggleGuideSignal.dispatch(false);
			}
			
			// special
			if (cInput.GetKeyDown("Special") && behaviour.matrix)
			{
				// Special toggles the matrix effect only while behaviour.matrix is set. Entering
				// shakes the camera, plays the in sound, pulls the camera bumper close, enables
				// radial blur and automates the low-pass to 0.3. Leaving plays the out sound and
				// returns the low-pass to 1.0.
				if (!Shake.isMatrix)
				{
					Shake.doMatrix(true);
					Shake.medium();
					SoundPlayer.Play2DSound("NewGame/SFX/sfx_matrix_in_stereo", 1, 1, "matrix", 0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0.0f, false, false, true, true, true);
					avatar.transform.Find("bumper").GetComponent<CameraBumper>().followHeight = 1;
					avatar.transform.Find("bumper").GetComponent<CameraBumper>().followDistance = 0.8f;
					chaseCamera.GetComponent<CC_RadialBlur>().enabled = true;
					
					SoundPlayer.AutomateLowpass(0.3f, 0.0f);
				}
				else
				{
					Shake.doMatrix(false);
					SoundPlayer.Play2DSound("NewGame/SFX/sfx_matrix_out_stereo", 2, 2, "matrix", 0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0.0f, false, false, true, true, true);
					SoundPlayer.AutomateLowpass(1.0f, 0.0f);
				}
			}
		}
		else
		{
			// While paused or at zero hp, the avatar gets a zero turn each frame.
			behaviour.turn(0.0f, 0.0f);
		}
		
		bool androidBackDown = false;
		// On mobile, a released Escape or back key counts as a pause press, unless already paused
		// or backButtonDisabled is set.
		if (_TinyKeepMain.isMobile() && Input.GetKeyUp(KeyCode.Escape) && !paused && !_TinyKeepMain.backButtonDisabled)
		{
			androidBackDown = true;
			Debug.Log("back pause");
		}
		
		// OnApplicationPause sets resumePause when the app comes back, so on mobile a return to
		// the app pauses the game.
		if (_TinyKeepMain.isMobile() && resumePause && !paused)
		{
			resumePause = false;
			androidBackDown = true;
		}
		
		// When paused or on a back press, the cooldown is ignored, so it never blocks resuming.
		if (!guiButtonCooldown || paused || androidBackDown)
		{
			if (cInput.GetKeyUp("Pause") || didTouchPause || androidBackDown)
			{
				if (!_TinyKeepMain.backButtonDisabled)
				{
					didTouchPause = false;
					if (paused)
					{
						// Before resuming, any selected menu button is deselected.
						TinyKeepGUIManager tinyKeepGui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
						if (tinyKeepGui.currentSelectedButton != null)
						{
							tinyKeepGui.currentSelectedButton.deselectButton();
							tinyKeepGui.currentSelectedButton = null;
						}
					}
					behaviour.unblock();
					// Every pause toggle starts a 0.6 cooldown, dispatches to
					// GameEngine.pauseGameHandler, and closes the map and guide.
					activateGUIButtonCooldown(0.6f);
					pauseGameSignal.dispatch();
				
					mapped = false;
					toggleMapSignal.dispatch(false);
				
					guide = false;
					toggleGuideSignal.dispatch(false);
				}
			}
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus)
		{
			resumePause = true;
		}
	}

	/// <summary>
	/// Hands releaseGUIButtonCooldown to CR with cooldownTime; the release only clears the flag.
	/// </summary>
	private void activateGUIButtonCooldown(float cooldownTime)
	{
		guiButtonCooldown = true;
		CR.getInstance().startCoroutine(releaseGUIButtonCooldown, cooldownTime);
	}
	
	private IEnumerator releaseGUIButtonCooldown()
	{
		guiButtonCooldown = false;
		yield return null;
	}
	
	/// <summary>
	/// Removes the listeners GameEngine attached to the map, guide and pause signals.
	/// </summary>
	public void deactivate()
	{
		toggleMapSignal.removeAll();
		toggleGuideSignal.removeAll();
		pauseGameSignal.removeAll();
	}
	
	/// <summary>
	/// Returns false when +Main disables joysticks; otherwise true if any joystick name is
	/// non-empty, which switches off the touch controls on mobile.
	/// </summary>
	public static bool isJoystick()
	{
		if (GameObject.Find("+Main").GetComponent<_TinyKeepMain>().disableJoystick) return false;
		foreach (string s in Input.GetJoystickNames())
		{
			if (s.Length > 0)
			{
				return true;
			}
		}
		
		return false;
	}
}
