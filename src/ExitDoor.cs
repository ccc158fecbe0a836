/*
 * Controls a locked exit door and the events around it. A player with prisonKey opens it by
 * walking in. Without one, the first attempt on a Prison2Level freezes the game and shows one of
 * two letters, and closing the letter with SkipOrClose starts spawnPrison1Bosses. On a Mayan3Level
 * the door instead breaks open once the skeleton king is dead and the avatar stands near it with
 * no wall between them.
 */
using UnityEngine;
using System.Collections;

public class ExitDoor : MonoBehaviour {

	public GameObject doorWhole;
	public GameObject door;
	public string animationName;
	public GameObject letter;
	
	bool cooldown;
	bool broken;
	
	/// <summary>
	/// Only the first keyless attempt can show the letter.
	/// </summary>
	bool attempted;
	
	GameState gameState;
	GameEngine engine;
	MusicPlayer prisonBossMusicPlayer;

	bool opened;
	
	TinyKeepGUIManager gui;
	
	Door doorComp;
	
	bool isArcher;
	
	void Start () {
		doorComp = doorWhole.GetComponent<Door>();
		gui=GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
		gameState=GameObject.Find("Game World").GetComponent<GameState>();
		
		engine=GameObject.Find("+Main").GetComponent<GameEngine>();
		if(engine.level is Prison2Level){
			// Picks one of two boss music players at 50% each. Only Prison2Level sets it, and that
			// is also the only level where the letter, and so spawnPrison1Bosses, can run.
			prisonBossMusicPlayer=GameObject.Find(Random.Range(0f,1f)<=0.5f ? "Prison Boss Music Player" : "Prison Boss Drums Music Player").GetComponent<MusicPlayer>();
			prisonBossMusicPlayer.Preload();
		}
		
		// Levels without exitLetter lose the letter object at start.
		if(!engine.level.exitLetter && letter!=null){
			Destroy(letter);
			letter=null;
		}
		
		if(engine.level is Mayan3Level){
			skeletonKingMob=GameObject.Find("skeleton_king").GetComponent<Mob>();
		}

	}
	
	Mob skeletonKingMob;
	GameObject avatar;

	void LateUpdate () {
	
		if(opened && cInput.GetKeyDown("SkipOrClose")){
			gui.game.toggleLetter(false, null, null, 0, true, true, -1);
			opened=false;
			engine.unfreezeGame();
			
			Destroy(letter);
			
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(spawnPrison1Bosses), 0f, false);
		}
		
		if(skeletonKingMob!=null && skeletonKingMob.hp <= 0 && !broken){
			if(avatar==null){ avatar=GameObject.Find("avatar"); }
			
			float maxDistanceToCheckFor=4;
			
			// Squared distances are compared, so 4 units becomes 16 and no square root is taken.
			if(	(avatar.transform.position - doorWhole.transform.position).sqrMagnitude
				< maxDistanceToCheckFor*maxDistanceToCheckFor)
			{
				float doorheight=1.2f;
				Vector3 playerPos=new Vector3(avatar.transform.position.x, doorheight, avatar.transform.position.z);
				// Both ends sit at height 1.2. The door end is half a unit along the door's
				// negative right axis, the same point where spawnBoom places its particles.
				Vector3 doorPos=new Vector3((doorWhole.transform.position+doorWhole.transform.right*(-0.5f)).x, doorheight, (doorWhole.transform.position+doorWhole.transform.right*(-0.5f)).z);
						
				if(!Physics.Linecast(playerPos, doorPos, LayerMaskHelper.OnlyIncluding(new int[]{Layers.Wall}))){
							
					// broken is set now, before the delayed breakDoor, so this check fires only
					// once.
					broken=true;
					Invoke("breakDoor", 1.5f);
					
					// teleported limits the demon spawn and the boom to the first break of this
					// Door.
					if(!doorComp.teleported){
						doorComp.teleported=true;
						avatar.GetComponent<MobBehaviourController>().spawnFirstDemon();
						Invoke("spawnBoom", 1.5f);
					}
				}
			}
		}
	}
	
	void spawnBoom () {
		SoundPlayer.Play3DSound("NewGame/SFX/sfx_furniture_crash", 1, 3, doorWhole.transform.position, "crash");
		SoundPlayer.Play3DSound("NewGame/SFX/sfx_metalgate_smash", 1, 1, doorWhole.transform.position, "crash");
				
		for(int i=1;i<=3;i++){
			GameObject p=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/dirt_explosion_"+i);
			p.transform.position=doorWhole.transform.position+doorWhole.transform.right*(-0.5f);
			p.GetComponent<ParticleSystem>().Play();
		}
	}
	
	public void breakDoor () {
		broken=true;
		door.rigidbody.isKinematic=false;
		door.rigidbody.AddForce(door.transform.forward*-10,ForceMode.VelocityChange);
		
		SoundPlayer.Play3DSound("NewGame/SFX/sfx_furniture_crash", 1, 3, doorWhole.transform.position, "crash");
		SoundPlayer.Play3DSound("NewGame/SFX/sfx_metalgate_smash", 1, 1, doorWhole.transform.position, "crash");
	}
	
	void OnTriggerEnter (Collider other) {
	
        // The one-second cooldown stops a single walk-in from triggering repeatedly.
        if (other.tag=="Player" && !cooldown && !broken && !doorComp.isOpen) {
			cooldown=true;
			Invoke("releaseCooldown", 1);
		
			Shake.smaller();
			
			if(other.attachedRigidbody.gameObject.GetComponent<Avatar>().prisonKey){
				doorComp.isOpen=true;
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_prison_door_open", 1, 1, transform.position);
				doorWhole.animation.Play(animationName);
				
				MessageScreen.post(Strings.EXIT_UNLOCKED, 1, 2, 0.5f);
			}else{
				if(!attempted){
					attempted=true;
				
					if(engine.level is Prison2Level){
						opened=true;
						engine.freezeGame();
						
						// isArcher chooses the letter, its voice line, and later the boss type in
						// spawnPrison1Bosses.
						isArcher=(Random.Range(0f,1f) <= 0.5f);
						gui.game.toggleLetter(true, Strings.LETTERS[ isArcher ? 5 : 4], isArcher ? "dia_prison2_iwaslurking" : "dia_prison2_Imanagedto", 0.8f, true, true, 4);
					}
					
				}
			}
        }
	}
	
	void releaseCooldown () {
		cooldown=false;
	}
	
	IEnumerator spawnPrison1Bosses () {
		gameState.spawnType=(isArcher ? "prison_archer_boss" : "prison_boss");
		// Raises the mob caps to 1000 so bosses can spawn up to four at a time.
		gameState.maxConcurrentMobs=1000;
		gameState.maxTotalRoomMobs=1000;
		gameState.maxPerSpawn=4;
			
		SoundPlayer.AutomateVolume(0, 3, "level_music");
		// The wait lets the level music volume automation run before that player is stopped with
		// kill.
		yield return new WaitForSeconds(3.5f);

		if(gameState.gameEngine.level.levelMusicPlayer != null){
			gameState.gameEngine.level.levelMusicPlayer.kill();
		}

		if(GameObject.Find("+Main").GetComponent<_TinyKeepMain>().enableMusic){
			prisonBossMusicPlayer.PlayPlaylist();
		}

		MessageScreen.post(Strings.OBJECTIVE_1, 1, 2, 0.5f);
	}
}
