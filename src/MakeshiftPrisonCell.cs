/*
 * Spawns a random prisoner in front of this cell at start, and releasePrisoner brings it into
 * play. Start picks sex, names, appearance and a personality, writes the escape object and
 * personality into the AI blackboard, sets hostility and health from the personality, and arms the
 * prisoner with a fist. releasePrisoner does nothing once the prisoner is dead; otherwise it puts
 * the prisoner in play and posts a message for its personality.
 */
using UnityEngine;

public class MakeshiftPrisonCell : MonoBehaviour {

	public GameObject escape;
	
	string prisonerName;
	string prisonerShortName;
	GameObject prisoner;
	Mob mob;
	string personality;
	
	void Start () {
		bool sex=(Random.Range(0f,1f) <= 0.5f);
		string[] names=NameGen.getInstance().next(sex);
		prisonerName=names[0];
		prisonerShortName=names[1];
		string sexSuffix=sex ? "_female" : "";
		prisoner=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Mobs/prisoner"+sexSuffix);
		prisoner.transform.position=gameObject.transform.position+gameObject.transform.forward*0.5f;
		prisoner.transform.parent=GameObject.Find("Dynamic Dungeon Container").transform;
		Appearance appearance=new Appearance();
		appearance.playerName=prisonerName;
		appearance.randomize();
		appearance.applyAppearance(prisoner);
		mob=prisoner.GetComponent<Mob>();
		mob.appearance=appearance;
		// Kept out of play until releasePrisoner runs.
		mob.inPlay=false;
				
		Blackboard bb=prisoner.transform.Find("ai").gameObject.GetComponent<BehaviourTree>().blackboard;
		bb.things["escape"]=escape;
		
		float rand=Random.Range(0f,1f);
		// Splits 25% murderous, 25% spooked and 50% friend; a roll of 0.3 gives spooked.
		personality=rand <= 0.25f ? "murderous" : rand <= 0.5f ? "spooked" : "friend";
		bb.things["personality"]=personality;
		
		MobTargetController targetController=prisoner.transform.Find("target").gameObject.GetComponent<MobTargetController>();
		targetController.hostileNames=
			personality=="murderous" ? new string[]{"avatar", "skeleton", "prisoner", "prison_guard", "orc", "demon"}
			: personality=="spooked" ? new string[]{} : new string[]{"skeleton", "murderous_prisoner", "prison_guard", "orc", "demon"};
		prisoner.name=personality+"_prisoner";

		// Health by personality: murderous 6, spooked 3, friend 12.
		mob.maxHp= mob.hp=
				   personality=="murderous" ? 6
				   : personality=="spooked" ? 3 : 12;
				   
		GameObject sword=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/fist");
		// The fist's local transform is saved before reparenting and put back after, so its prefab
		// offsets apply relative to the hand holder.
		Vector3 pos=sword.transform.localPosition;
		Vector3 rot=sword.transform.localRotation.eulerAngles;
		Vector3 scale=sword.transform.localScale;
		sword.transform.parent=prisoner.GetComponent<MobCombatController>().rightHandSwordHolder.transform;
		sword.transform.localPosition=pos;
		sword.transform.localRotation=Quaternion.Euler(rot);
		sword.transform.localScale=scale;
		sword.GetComponent<Sword>().owner=prisoner;
		sword.GetComponent<Sword>().target=prisoner.transform.Find("target").gameObject;
		prisoner.GetComponent<MobCombatController>().sword=sword;
		prisoner.GetComponent<MobRagdollController>().rightHandItem=sword;
	}
	
	public string getPrisonerName () {
		return prisonerName;
	}
	
	public void releasePrisoner () {
		if(mob.hp<=0){
			return;
		}
		mob.inPlay=true;
		_Steam.setSimpleAchievement("ACH_RELEASE");
		if(personality=="murderous"){
			MessageScreen.post(Strings.PRISONER_RELEASED+prisonerShortName+Strings.PRISONER_MURDEROUS, 1, 2, 0.5f);
		}else if(personality=="spooked"){
			MessageScreen.post(Strings.PRISONER_USELESS+prisonerShortName, 1, 2, 0.5f);
		}else if(personality=="friend"){
			// Capitalises the short name's first letter, so abc becomes Abc.
			MessageScreen.post("[W]"+prisonerShortName.Substring(0,1).ToUpper()+prisonerShortName.Substring(1)+Strings.PRISONER_JOIN, 1, 2, 0.5f);
			prisoner.transform.Find("prisoner_ring").gameObject.GetComponent<ParticleSystem>().Play();
		}
	}
}
