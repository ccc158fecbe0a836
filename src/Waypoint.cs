/*
 * Builds the navigation graph for A* search: each waypoint links to visible waypoints near it, and
 * every link is mirrored so both ends list each other. initWaypoint builds these links from
 * gameState.allWaypoints, so Start must have found gameState first. Separately, a polling loop
 * adds the waypoint to gameState.activatedWaypoints while the avatar is within activateDistance
 * and removes it when the avatar leaves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Waypoint : MonoBehaviour, AStarNode 
{
	
	/// <summary>
	/// Short links, under 7 units, are capped at 4 per waypoint; long links are in effect
	/// unlimited.
	/// </summary>
	private const int MAX_NUM_SHORT_NEIGHBOURS = 4;
	private const int MAX_NUM_LONG_NEIGHBOURS = int.MaxValue;
	
	public int numLongNeighbours = 0;
	public int numShortNeighbours = 0;
	
	public List<GameObject> neighbours = new List<GameObject>();
	
	public List<AStarNode> neighbourWaypoints = new List<AStarNode>();
	
	public float activateDistance = 11;

	private const float LONG_NEIGHBOUR_DIST = 7;
	private float activateDistanceSq;

	public bool activated = false;
	
	private GameState gameState;
	
	private GameObject avatar;
	
	public void pairUp(Waypoint other)
	{
		if(!neighbours.Contains(other.gameObject))
		{
			neighbours.Add(other.gameObject);
		}
		
		if(!neighbourWaypoints.Contains(other))
		{
			neighbourWaypoints.Add(other);
		}
		
		if(!other.neighbours.Contains(gameObject))
		{
			other.neighbours.Add(gameObject);
		}
		
		if(!other.neighbourWaypoints.Contains(this))
		{
			other.neighbourWaypoints.Add(this);
		}
	}
	
	//cache neighbours at game init time - fairly expensive!
	public void initWaypoint()
	{
		List<GameObject> candidateNeighbours = new List<GameObject>();
		
		// Find the closest visible waypoint(s) to this one
		foreach(GameObject otherWaypoint in gameState.allWaypoints)
		{
			// A candidate must be a different waypoint, with no wall or floor collider on the line
			// between the two positions.
			if(
				otherWaypoint != gameObject && 
				!Physics.Linecast(gameObject.transform.position, otherWaypoint.transform.position, 
					LayerMaskHelper.OnlyIncluding(Layers.Wall, Layers.Floor))
			)
			{
				candidateNeighbours.Add(otherWaypoint);
			}
		}
		
		// Sorting nearest first means the limited short slots go to the closest visible waypoints.
		candidateNeighbours.Sort
		(
			delegate(GameObject first, GameObject second)
			{
				return (
					(first.transform.position - gameObject.transform.position).sqrMagnitude).CompareTo
						(
							(second.transform.position - gameObject.transform.position).sqrMagnitude
						);
			}
		);
		
		// Pair this waypoint with some closest ones to it
		for(int i = 0; i < candidateNeighbours.Count; i++)
		{
			GameObject neighbour = candidateNeighbours[i];
			Waypoint neighbourScript = neighbour.GetComponent<Waypoint>();
			
			// Squared lengths are compared against 7 squared, which is 49: a neighbour 6 units
			// away (36) is short, and one 8 units away (64) is long.
			bool calcedIsLongNeighbour = (neighbour.transform.position-gameObject.transform.position).sqrMagnitude >= (LONG_NEIGHBOUR_DIST*LONG_NEIGHBOUR_DIST);
			
			if(calcedIsLongNeighbour)
			{
				// Both ends need a free slot, or the candidate is skipped; each link that is
				// accepted counts against both waypoints.
				if(numLongNeighbours < MAX_NUM_LONG_NEIGHBOURS && neighbourScript.numLongNeighbours < MAX_NUM_LONG_NEIGHBOURS)
				{
					numLongNeighbours++;
					neighbourScript.numLongNeighbours++;
				}
				else
				{
					continue;
				}
			}
			else
			{
				if(numShortNeighbours < MAX_NUM_SHORT_NEIGHBOURS && neighbourScript.numShortNeighbours < MAX_NUM_SHORT_NEIGHBOURS)
				{
					numShortNeighbours++;
					neighbourScript.numShortNeighbours++;
				}
				else
				{
					continue;
				}
			}
			
			neighbours.Add(neighbour);
			neighbourWaypoints.Add(neighbourScript);
			
			neighbourScript.neighbours.Add(gameObject);
			neighbourScript.neighbourWaypoints.Add(this);
		}
	}
	
	void Start()
	{
		gameState = GameObject.Find("Game World").GetComponent<GameState>();

		// With the default of 11, an avatar 10 units away counts as near, since 100 ≤ 121.
		activateDistanceSq = activateDistance*activateDistance;
		
		avatar = GameObject.Find("avatar");
		
		CR.getInstance().startCoroutine(updateLoop);
	}
	
	IEnumerator updateLoop()
	{
		// Unity's overloaded comparison makes a destroyed component equal null, which ends the
		// loop.
		while(this != null)
		{
			activate((avatar.transform.position - gameObject.transform.position).sqrMagnitude <= activateDistanceSq);

			// The random wait of 0.5 to 1 s spreads the distance checks of many waypoints across
			// different frames.
			yield return new WaitForSeconds(Random.Range(0.5f, 1f));
		}
	}
	
	private void activate(bool val)
	{
		if(val != activated)
		{
			if(val)
			{
				activated = true;
				
				gameState.activatedWaypoints.Add(gameObject, gameObject);
			}
			else
			{
				activated = false;
								
				gameState.activatedWaypoints.Remove(gameObject);
				
			}
		}
	}
	
	public List<AStarNode> getNeighbours()
	{
		return neighbourWaypoints;
	}
	
	public bool getLocked()
	{
		return false;
	}
	
	public Vector2 getPosition()
	{
		return new Vector2(transform.position.x, -transform.position.z);
	}
}
