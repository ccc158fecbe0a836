/*
 * Base class for spawners, holding the room, the parent for spawned mobs and an autoSpawn switch.
 * Start finds the GameState on "Game World", so gameState stays null until Start runs. init is an
 * empty hook that subclasses override.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public WorldRoom room;
    public GameObject parent;
    protected GameState gameState;
    public bool autoSpawn = true;

    public virtual void init()
    {
    }

    private void Start()
    {
        gameState = GameObject.Find("Game World").GetComponent<GameState>();
    }
}
