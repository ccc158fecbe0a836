/*
 * Finishes a level when the player enters this trigger. It grants achievements, stores the next
 * level and appearance in static _TinyKeepMain fields, freezes the engine and shows a win note.
 * Non-credits exits then call engine.die. Credits exits grant end-of-game achievements and start
 * the credits, with playCreditsMusic invoked five seconds later. OnTriggerEnter sets shrink and
 * whiteFlare, which Update animates every frame.
 */
using UnityEngine;

public class Exit : MonoBehaviour {
	
	public bool isPortal;
	public bool isHell;
	public bool credits;
	public bool finalCredits;
	public string freedomMusicName;
	public string murderousMusicName;
	
	/// <summary>
	/// Set on the first entry. Once it is true, head-layer colliders are ignored, but Player-tagged
	/// ones are not.
	/// </summary>
	bool win;
	GameEngine engine;
	GameObject avatar;
	bool shrink;
	
	MusicPlayer freedomMusic;
	MusicPlayer murderousMusic;
	
	public bool pitch = true;
	
	void Start () {
		engine=GameObject.Find("+Main").GetComponent<GameEngine>();
		avatar=GameObject.Find("avatar");
	
		if(freedomMusicName.Length > 0){
			freedomMusic=GameObject.Find(freedomMusicName).GetComponent<MusicPlayer>();
			// Non-master players are preloaded here so playCreditsMusic can start them later; an
			// empty name leaves the field null.
			freedomMusic.master=false;
			freedomMusic.Preload();
		}
		
		if(murderousMusicName.Length > 0){
			murderousMusic=GameObject.Find(murderousMusicName).GetComponent<MusicPlayer>();
			murderousMusic.master=false;
			murderousMusic.Preload();
		}
		
	}
	
	void Update () {
		if(shrink){
			// Shrinks by 5% per frame, so after 20 frames the scale is about 0.36 of where it
			// began.
			avatar.transform.localScale*=0.95f;
		}
		
		// whiteFlare is only set in the credits branch; its brightness climbs 0.1 per frame until
		// it reaches 20.
		if(whiteFlare != null && whiteFlare.brightness < 20){
			whiteFlare.brightness += 0.1f;
		}
	}
	
	void OnTriggerEnter (Collider collider) {
	
        if (collider.tag=="Player"||(collider.gameObject.layer==Layers.HEAD&&!win)) {
					
			if(engine.level is Mayan2Level){
				_Steam.setSimpleAchievement("ACH_LEVEL5");
			}
		
			if(isHell){
				_Steam.setSimpleAchievement("ACH_PORTAL");
				engine.level.gotoHell=true;
				// Hell exits set gotoHell and win note index 2 before getNextLevel is called
				// below.
				engine.level.winIndex=2;
			}
		
			Level nextLevel=engine.level.getNextLevel();
			// A null next level leaves the continuation fields untouched.
			if(nextLevel!=null){
				_TinyKeepMain.continuation=true;
				_TinyKeepMain.continuationLevel=nextLevel;
				_TinyKeepMain.continuationAppearance=engine.level.appearance;
			
				if(engine.level.appearance.plusMode){
					// In plus mode the avatar's current hp is carried into the stored appearance.
					engine.level.appearance.plusModeHp=avatar.GetComponent<Mob>().hp;
				}
			}

			win=true;
			engine.freezeGame();
            GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>().game.hud.setDeathMessage(Strings.WIN_NOTES[engine.level.winIndex]);
			if(!credits){
				engine.die(false, true, pitch, false);
			}else{
				
				// Each end-of-game achievement needs skipLevel to be false, plus its own flag.
				if(!avatar.GetComponent<Avatar>().appearance.didKill && !avatar.GetComponent<Avatar>().appearance.skipLevel){
					_Steam.setSimpleAchievement("ACH_PACIFIST");
				}
				
				if(!avatar.GetComponent<Avatar>().appearance.didHurt && !avatar.GetComponent<Avatar>().appearance.skipLevel){
					Debug.Log("IMMACULATE");
					_Steam.setSimpleAchievement("ACH_IMMACULATE");
				}
				
				if(!avatar.GetComponent<Avatar>().appearance.didShrine && !avatar.GetComponent<Avatar>().appearance.skipLevel){
					_Steam.setSimpleAchievement("ACH_GLORIOUS");
				}
				
				if(!avatar.GetComponent<Avatar>().appearance.didFood && !avatar.GetComponent<Avatar>().appearance.skipLevel){
					_Steam.setSimpleAchievement("ACH_VEGAN");
				}
				
				if(!avatar.GetComponent<Avatar>().appearance.didShield && !avatar.GetComponent<Avatar>().appearance.skipLevel){
					_Steam.setSimpleAchievement("ACH_SHIELDLESS");
				}
				
				if(avatar.GetComponent<Avatar>().appearance.plusMode && !avatar.GetComponent<Avatar>().appearance.skipLevel){
					_Steam.setSimpleAchievement("ACH_BIGKEEP");
				}

				// Stores an MD5 digest built from the install uuid under the Plus key, then counts
				// the win.
				PlayerPrefs.SetString("Plus", MD5.sum(_TinyKeepMain.uuid + "TinyKeepPlusModeUnlock"));

				PlayerPrefs.SetInt("wins", PlayerPrefs.GetInt("wins") + 1);

				SoundPlayer.AutomateVolume(0, 4, "");
				Invoke("playCreditsMusic", 5);
				if(finalCredits){
					engine.finalCredits = true;
				}
				engine.credits();
				
				GameObject escapeFlareOpener = GameObject.Find("escape_opener");
				if(escapeFlareOpener != null){
					escapeFlareOpener.GetComponent<DoorOpener>().showingFlare=false;
					escapeFlareOpener.GetComponent<DoorOpener>().credits = true;
				}
				
				GameObject whiteFlareObject=GameObject.Find("white_flare");
				if(whiteFlareObject != null){
					whiteFlare=whiteFlareObject.GetComponent<LensFlare>();
				}
			}
			
			// Portal exits make the avatar kinematic and tween it onto the exit over 3 seconds
			// while Update shrinks it.
			if(isPortal){
                CR.getInstance().startCoroutine(new CR.CoroutineMethod(Shake.bumpy2), 0f, false);
				avatar.rigidbody.isKinematic=true;
				iTween.MoveTo (avatar, iTween.Hash ("position", gameObject.transform.position, "time", 3f));
				shrink=true;
			}
        }
	}
	
	LensFlare whiteFlare;
	
	void playCreditsMusic () {
		// Murderous music plays for final credits or when maggieDead is set; otherwise freedom
		// music plays.
		if(finalCredits){
			murderousMusic.PlayPlaylist();
		}else if(engine.maggieDead) {
			murderousMusic.PlayPlaylist();
		}else{
			freedomMusic.PlayPlaylist();
		}
	}
}
