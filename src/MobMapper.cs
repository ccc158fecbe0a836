/*
 * Reveals map cells around a mob on the game map. Once the avatar activates, a loop starts that
 * every half second takes the mob's grid cell and sends each world cell in a 6 by 6 square around
 * it to the GUI's mapCell. Seen keys are kept so each cell is sent at most once, and the loop ends
 * when the mob's hp reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MobMapper : MonoBehaviour
{
    public Avatar avatar;
	
	public Mob mob;
	public GameObject mobObject;
	
	private GameEngine engine;
	
    private TinyKeepGUIManager gui;
	
	private bool started;
	
    private int mapRectRadius = 3;
	
	private Dictionary<string, bool> mappedCells = new Dictionary<string, bool>();
		
	// Use this for initialization
	void Start ()
	{
		engine = GameObject.Find("+Main").GetComponent<GameEngine>();
        gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
	}

	private void FixedUpdate()
	{
		// The loop is started only once, on the first physics tick after the avatar activates.
		if (started == false && avatar.activated == true)
		{
			started = true;

			CR.getInstance().startCoroutine(mapLoop, 0f, false);
		}
	}
	
	private IEnumerator mapLoop()
	{
		while(mob.hp > 0f)
		{		
			int xPos = Mathf.FloorToInt(mobObject.transform.position.x);
		    // World z is negated to get the grid row, e.g. x 10.4, z -5.7 gives cell 10,5.
		    int yPos = Mathf.FloorToInt(-mobObject.transform.position.z);

		    // Upper bounds are exclusive, so cell 10,5 covers x 7 to 12 and y 2 to 7.
		    for (int x = xPos - mapRectRadius; x < xPos + mapRectRadius; x++)
		    {
			    for (int y = yPos - mapRectRadius; y < yPos + mapRectRadius; y++)
			    {		
				    string pos = x + "," + y;

					// Keys are recorded even when the world has no cell there, so empty spots are
					// not looked up again.
					if (mappedCells.ContainsKey(pos) == false)
					{
						mappedCells.Add(pos, true);
					
				        if (engine.level.world.grid.ContainsKey(pos))
				        {
				            WorldCell cell = engine.level.world.grid[pos];
				            gui.game.mapCell(cell);
				        }
					}
			    }
		    }
			
			yield return new WaitForSeconds(0.5f);
		}
	}
}
