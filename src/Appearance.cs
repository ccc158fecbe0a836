/*
 * Serializable player record holding look, progress flags, coins and buffs. randomize picks random
 * indices into the head list and the Colours lists. applyAppearance destroys every head model
 * except the chosen one, tints it and tints the body parts.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Appearance {
	
	/// <summary>
	/// The order of this list defines the meaning of head, so reordering it changes every stored
	/// appearance.
	/// </summary>
	public static List<string> HEADS = new List<string>(){"hair", "hood", "hairbeard", "beard", "tash", "cap", "scarf", "bald" };
	/// <summary>
	/// Head styles in this list are tinted from Colours.HAIR; all others use Colours.CLOTHES.
	/// </summary>
	public static List<string> HAIR = new List<string>(){"hair", "beard", "hairbeard", "tash"};
	
	public bool continueGame;
    public int version = 1;
	public int level = 1;
	public bool female;
	public int head;
	/// <summary>
	/// Indexes Colours.HAIR or Colours.CLOTHES depending on the head, so its value must fit
	/// whichever list is used.
	/// </summary>
	public int headColour;
	public int skinColour;
	public int jacketColour;
	public int trouserColour;
	public bool gotSword;
	public bool gotShield;
	public bool gotMaggieSword;
	public int numCoins;
	public string playerName = string.Empty;
	public bool wildfire;
	public bool dragon;
	public double timePlayed;
	public bool plusMode;
	public int plusModeHp;
	public bool didKill;
	public bool didHurt;
	public bool didShrine;
	public bool didFood;
	public bool didShield;

    public bool skipLevel;
    public bool reset;
    public List<Buff> buffs = new List<Buff>();

    /// <summary>
    /// With no Equals override on Buff, keys match by reference, so a stack count is found only
    /// through the same Buff instance.
    /// </summary>
    public Dictionary<Buff, int> buffStacks = new Dictionary<Buff, int>();
    public List<int> buffIndexes = new List<int>();
	
	public void randomize() {
		head = Random.Range(0, HEADS.Count);
		headColour = Random.Range(0, Colours.HAIR.Count);
		skinColour = Random.Range(0, Colours.SKINS.Count);
		jacketColour = Random.Range(0, Colours.CLOTHES.Count);
		trouserColour = Random.Range(0, Colours.CLOTHES.Count);
	}
	
	/// <summary>
	/// Expects a "models" child that holds one child per HEADS name plus "skin", "face", "shirt"
	/// and "trousers".
	/// </summary>
	public void applyAppearance(GameObject model) {
		GameObject models = model.transform.Find("models").gameObject;
		for(int i = 0; i < HEADS.Count; i++) {
			if(i != head){
				GameObject other = models.transform.Find(HEADS[i]).gameObject;
				// Destroy is deferred to the end of the frame, so detaching first keeps the
				// removed head out of later Find calls on models.
				other.transform.parent = null;
				Object.Destroy(other);
			} else {
				GameObject hairModel = models.transform.Find(HEADS[i]).gameObject;
				// A chosen head without a renderer is simply left untinted.
				if(hairModel.renderer != null) {
					if(HAIR.Contains(HEADS[head])) {
						hairModel.renderer.material.color = Colours.HAIR[headColour];
					} else {
						hairModel.renderer.material.color = Colours.CLOTHES[headColour];
					}
				}
			}
		}
		models.transform.Find("skin").gameObject.renderer.material.color = Colours.SKINS[skinColour];
		models.transform.Find("face").gameObject.renderer.material.color = Colours.SKINS[skinColour];
		models.transform.Find("shirt").renderer.material.color = Colours.CLOTHES[jacketColour];
		models.transform.Find("trousers").renderer.material.color = Colours.CLOTHES[trouserColour];
	}
}
