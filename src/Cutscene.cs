/*
 * Base for scripted camera sequences: play hides the avatar's belt and hand lights, turns on the
 * chase camera and starts music, and subclasses then place and tween the camera. skip raises
 * cutsceneFinished at once and hands commitSkip to CR. Once commitSkip sets skipped,
 * finishCutscene does nothing, so the finish signal and the collider reset come from only one of
 * the two paths.
 */
using UnityEngine;
using System.Collections;

public class Cutscene {
	
	public Signal cutsceneFinished = new Signal();
	public bool allowSkip = false;
	public string skipText = string.Empty;
	public string music = string.Empty;
	public string musicPlayerName = string.Empty;
	public float musicDelay = 0;
	
	protected WorldModel world;
	protected GameObject chaseCamera, avatar;
	
	/// <summary>
	/// Set only by commitSkip; finishCutscene checks it before doing anything.
	/// </summary>
	protected bool skipped = false;
	
	protected TinyKeepGUIManager gui;
	
	private MusicPlayer cutsceneMusicPlayer;
	
	public Cutscene(WorldModel world, GameObject chaseCamera, GameObject avatar){
		this.world = world;
		this.chaseCamera = chaseCamera;
		this.avatar = avatar;
		
		gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
	}
	
	public virtual void play(){
		allowSkip = true;
		
		avatar.GetComponent<MobAnimationController>().root.transform.Find("belt_light").gameObject.SetActive(false);
		avatar.GetComponent<MobAnimationController>().rightHand.transform.Find("hand_light").gameObject.SetActive(false);
		
		// starting without depth of field
		chaseCamera = GameObject.Find("Chase Camera");
		chaseCamera.camera.enabled = true;
		
		// A non-empty music name wins, musicPlayerName is used only when music is empty, and
		// nothing plays when music is disabled.
		if (GameObject.Find("+Main").GetComponent<_TinyKeepMain>().enableMusic) {
			if (music.Length > 0) {
				SoundPlayer.PlayMusic(music, 1, 1, "intro_cutscene", musicDelay);

			} else if (musicPlayerName.Length > 0) {
				// Kept so commitSkip and finishCutscene fade this player's group rather than the
				// intro_cutscene group.
				cutsceneMusicPlayer = GameObject.Find(musicPlayerName).GetComponent<MusicPlayer>();
				
				SoundPlayer.AutomateVolume(0.75f, 2f, cutsceneMusicPlayer.groupName);
				cutsceneMusicPlayer.PlayPlaylist();
			}
		}
	}
	
	public virtual void skip(){
		allowSkip = false;
		
		CR.getInstance().startCoroutine(new CR.CoroutineMethod(commitSkip), 1f, false);
		
		// Fires before commitSkip has run, so listeners see the end at once.
		cutsceneFinished.dispatch();
		Debug.Log("Skip cutscene!");
	}
	
	protected virtual IEnumerator commitSkip(){
		skipped = true;
		
		// camera stays still
		iTween.Stop(chaseCamera);
		iTween.Stop(avatar);
		avatar.GetComponent<MobRagdollController>().mobCollider.collider.isTrigger = false;
		
		if (cutsceneMusicPlayer != null) {
			SoundPlayer.AutomateVolume(0f, 2f, cutsceneMusicPlayer.groupName);
		} else {
			SoundPlayer.AutomateVolume(0f, 2f, "intro_cutscene");
		}
		
		yield return null;
	}
	
	protected virtual IEnumerator finishCutscene(){
		if (!skipped) {
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(cancelCamera), 1.9f, false);
			
			// Turns the avatar's collider back into a solid collider, as commitSkip does on the
			// skip path.
			avatar.GetComponent<MobRagdollController>().mobCollider.collider.isTrigger = false;
			
			cutsceneFinished.dispatch();

			if (cutsceneMusicPlayer != null) {
				SoundPlayer.AutomateVolume(0f, 2f, cutsceneMusicPlayer.groupName);
			}
		}
		
		yield return null;
	}
	
	protected virtual IEnumerator cancelCamera(){
		iTween.Stop(chaseCamera);
		iTween.Stop(avatar);
		
		yield return null;
	}
	
}
