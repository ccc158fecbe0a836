using UnityEngine;
using System.Collections;

public class WakeUpCutscene : Cutscene {
	
	public WakeUpCutscene(WorldModel world, GameObject chaseCamera, GameObject avatar) : base (world, chaseCamera, avatar){
		// Track music gets a two-second delay; the base class plays it under the "intro_cutscene"
		// group.
		music = "Music/saviour_in_the_dark";
		musicDelay = 2.0f;

		skipText = Strings.SKIP_CUTSCENE;
	}
	
	public override void play(){
		base.play();
		
		// The get-up clip is frozen at frame 0 so the avatar lies still until wakeUp sets speed to
		// 1.
		avatar.animation["avatar_get_up"].time = 0;
		avatar.animation["avatar_get_up"].speed = 0;
		avatar.animation.Play("avatar_get_up");
		
		// adjusting the camera looking at the letter with a slow pan to the right
    if (!_TinyKeepMain.isMobile())
    {
      // This tween is queued before the camera is placed below; iTween starts from the position at
      // that moment.
      iTween.MoveTo(chaseCamera, iTween.Hash("y", 1.14f, "time", 8f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
    }
    else
    {
      iTween.MoveTo(chaseCamera, iTween.Hash("y", 1.3f, "time", 8f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
    }
		
		// the orc lies down
		avatar.GetComponent<MobRagdollController>().head.collider.isTrigger = true;
		// Map y is flipped into negative world z. The avatar lies two units in from the entrance
		// room's right edge and 3.5 from its far edge.
		avatar.transform.position = new Vector3(world.entrance.bounds.x + world.entrance.bounds.width - 2, 0.12f, (world.entrance.bounds.y + world.entrance.bounds.height - 3.5f) * (-1));

    if (!_TinyKeepMain.isMobile())
    {
      // setting the camera in front of the letter and zooming in
      chaseCamera.transform.position = new Vector3(world.entrance.center.x + 0.5f, 0.25f, -(world.entrance.center.y + 0.5f));
      // The camera sits half a unit off the room centre at floor height, looking toward the
      // starting door.
      chaseCamera.transform.rotation = Quaternion.LookRotation(new Vector3(world.startingDoorPosition.x - 0.5f, 0.25f, -world.startingDoorPosition.y) - chaseCamera.transform.position);
    }
    else
    {
      // setting the camera in front of the letter and zooming in
      chaseCamera.transform.position = new Vector3(world.entrance.center.x + 0.5f, 0.75f, -(world.entrance.center.y - 2.5f));
      // On mobile the camera starts higher and further back and looks at the avatar.
      chaseCamera.transform.rotation = Quaternion.LookRotation(avatar.transform.position - chaseCamera.transform.position);
    }
		
		// looking behind & scrolling down
		Quaternion lookBehind = Quaternion.LookRotation(avatar.transform.position - new Vector3(chaseCamera.transform.position.x, 1.3f, -(world.entrance.center.y -1)));
		// Starts at eight seconds: y rises to 1.3 and z moves to one unit from centre, over three
		// seconds.
		iTween.MoveTo(chaseCamera, iTween.Hash("y", 1.3f, "z", -(world.entrance.center.y - 1), "time", 3f, "delay", 8f, "easetype", iTween.EaseType.easeInOutSine));
		// Starts at six seconds and runs five, overlapping the move from eight to eleven.
		iTween.RotateTo(chaseCamera, iTween.Hash("x", lookBehind.eulerAngles.x, "y", lookBehind.eulerAngles.y, "z", lookBehind.eulerAngles.z, "time", 5f, "delay", 6, "easetype", iTween.EaseType.easeInOutCubic));
		
		// Fires at eleven seconds, when both tweens have ended.
		CR.getInstance().startCoroutine(new CR.CoroutineMethod(wakeUp), 11f, false);
	}
	
	public override void skip(){
		base.skip();
		
		// The letter is closed in case a skip happens while it is open.
		gui.game.toggleLetter(false);
	}
	
	/// <summary>
	/// Unlike the base, tweens keep running here.
	/// </summary>
	protected override IEnumerator commitSkip(){
		skipped = true;
		
		avatar.GetComponent<MobRagdollController>().mobCollider.collider.isTrigger = false;
		
		SoundPlayer.AutomateVolume(0f, 2f, "intro_cutscene");
		
		yield return null;
	}
	
	/// <summary>
	/// Music isn't faded here; unlike the base, this doesn't check a music player.
	/// </summary>
	protected override IEnumerator finishCutscene(){
		if (!skipped) {
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(cancelCamera), 1.9f, false);
			
			avatar.GetComponent<MobRagdollController>().mobCollider.collider.isTrigger = false;
			
			cutsceneFinished.dispatch();
		}
		
		yield return null;
	}
	
	// WAKE UP CUTSCENE UTIL
	// ********
	private IEnumerator wakeUp(){
		if (!skipped) {
			// Get up! Goblins all around!
			avatar.animation["avatar_get_up"].speed = 1;
			
			// Aims 0.6 above the avatar's feet, starting three seconds after wake-up and taking
			// four.
			Quaternion lookAvatar = Quaternion.LookRotation(new Vector3(avatar.transform.position.x, avatar.transform.position.y + 0.6f, avatar.transform.position.z) - chaseCamera.transform.position);
			iTween.RotateTo(chaseCamera, iTween.Hash("x", lookAvatar.eulerAngles.x, "y", lookAvatar.eulerAngles.y, "z", lookAvatar.eulerAngles.z, "time", 4f, "delay", 3, "easetype", iTween.EaseType.easeInOutCubic));

			// Walking starts at 8.25s and the camera move at 6s: both are timed from wakeUp, not
			// one after the other.
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(walkToLetter), 8.25f, false);
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(focusLetter), 6f, false);
		}
		
		yield return null;
	}
	
	// walking to the letter
	private IEnumerator walkToLetter(){
		if (!skipped) {
			// orc animation
			avatar.animation["avatar_walk"].speed = 1.2f;
			// One-second crossfade from getting up into the walk.
			avatar.animation.CrossFade("avatar_walk", 1);
			
			// look at the letter!
			Quaternion lookLetter = Quaternion.LookRotation(new Vector3(world.entrance.center.x + 0.5f, 0, -(world.entrance.center.y + 0.5f)) - avatar.transform.position);
			// Only yaw is tweened, over half a second, so the avatar faces the letter without
			// tilting.
			iTween.RotateTo(avatar, iTween.Hash("y", lookLetter.eulerAngles.y, "time", 0.5f, "delay", 0, "easetype", iTween.EaseType.linear, "isLocal", true));
			
			// 2s long walk to the prison letter
			Vector3 toLetter = (new Vector3(world.entrance.center.x + 0.5f, 0, -(world.entrance.center.y + 0.5f)) - avatar.transform.position) * 0.75f + avatar.transform.position;
			// y is pinned at 0.03 during the walk, not the 0.12 the avatar lay at.
			iTween.MoveTo(avatar, iTween.Hash("x", toLetter.x, "y", 0.03f, "z", toLetter.z, "time", 2f, "delay", 0, "easetype", iTween.EaseType.linear));
			
			// Starts as the two-second walk ends.
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(pickUpLetter), 2f, false);
		}
		
		yield return null;
	}
	
	// camera approaches the letter
	private IEnumerator focusLetter(){
		if (!skipped) {
			// look at the letter!
			Quaternion lookLetter = Quaternion.LookRotation(new Vector3(world.entrance.center.x + 0.5f, 0.5f, -(world.entrance.center.y + 0.5f)) - chaseCamera.transform.position);
			iTween.RotateTo(chaseCamera, iTween.Hash("x", lookLetter.eulerAngles.x, "y", lookLetter.eulerAngles.y, "z", lookLetter.eulerAngles.z, "time", 4f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));

			// The camera covers 65% of the way to the letter on the floor; 10 units away gives a
			// 6.5 move.
			Vector3 toLetter = (new Vector3(world.entrance.center.x + 0.5f, 0, -(world.entrance.center.y + 0.5f)) - chaseCamera.transform.position) * 0.65f + chaseCamera.transform.position;
			iTween.MoveTo(chaseCamera, iTween.Hash("x", toLetter.x, "y", toLetter.y, "z", toLetter.z, "time", 4, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
		}
		
		yield return null;
	}
	
	// all the cutscene actions related to picking the letter up
	private IEnumerator pickUpLetter(){
		if (!skipped) {
			// getting down and picking the letter up, putting it in his hand and articulating as he's reading it
			avatar.animation.CrossFade("avatar_pick_up");
			
			// All three delays count from this call: open at 1.5s, take at 2.2s, read at 9.567s.
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(takeLetter), 2.2f, false);
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(openLetter), 1.5f, false);
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(readLetter), 9.567f, false);
		}
		
		yield return null;
	}
	
	// getting the fake 3D prison letter from the floor
	private IEnumerator takeLetter(){
		if (!skipped) {
			// taking the letter
			GameObject introLetter = GameObject.Find("Intro Letter");
			// Parenting to the right hand makes the letter follow the pick-up animation.
			introLetter.transform.parent = avatar.GetComponent<MobAnimationController>().rightHand.transform;
		}
		
		yield return null;
	}
	
	// everything involving the letter being open
	private IEnumerator openLetter(){
		if (!skipped) {
			gui.game.toggleLetter(true, Strings.LETTERS[0], "dia_prison1_openingletter", 0.8f, false, true);
			
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(playVoiceover), 0.75f, false);
			// Counts from openLetter, so the close lands about 21s after the pick-up begins.
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(closeLetter), 19.536f, false);
		}
		
		yield return null;
	}
	
	private IEnumerator playVoiceover(){
		if (!skipped) {
			// no voice over for now
		}
		
		yield return null;
	}
	
	// serious pose, reading the letter idle animation - 15 secs left...
	private IEnumerator readLetter(){
		if (!skipped) {
			// reading the letter
			avatar.animation.CrossFade("avatar_idle_intro", 1);
		}
		
		yield return null;
	}
	
	// the end of the intro cutscene
	private IEnumerator closeLetter(){
		if (!skipped) {
			// Skipping is blocked from here on because the ending is already under way.
			allowSkip = false;
			gui.game.toggleLetter(false, null, null, 0.8f, false, true);

			// zooming out
			Debug.Log("Entrance room center: " + world.entrance.center);
			iTween.MoveTo(chaseCamera, iTween.Hash("x", world.entrance.center.x + 2.5f, "y", 5.016f, "z", -(world.entrance.center.y + 1.5f), "time", 6f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
			// Fixed angles: 56.31 degrees pitch, facing 270 yaw.
			iTween.RotateTo(chaseCamera, iTween.Hash("x", 56.31f, "y", 270, "z", 0, "time", 6f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
			
			// Finishes after two seconds, while the six-second zoom is still running.
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(finishCutscene), 2f, false);
		}
		
		yield return null;
	}
}
