/*
 * Builds a level in two asynchronous stages: DunGenMain generates a WorldModel from the level's
 * config, then the WorldRenderer on "Game World" renders it. Each stage ends in a signal handler
 * that starts the next, and the last one dispatches gameLoadingCompleteSignal with the world to
 * GameEngine.
 */
using UnityEngine;

public class GameLoader
{	
	public Signal gameLoadingCompleteSignal = new Signal();
	
	private DunGenMain dungen;
	private WorldRenderer worldRenderer;
	
	private WorldModel world;
	private Level level;
	
	public void startLoading(Level level)
	{
		this.level = level;
		
		DunGenConfig config = level.config;
		
		// Fifteen named tasks, with weights that sum to 20.1, are registered before generation
		// starts; corridorGen and floorRenderer carry 3 each.
		ProgressTracker.getInstance().startTracking();
		ProgressTracker.getInstance().addTask("cellGen1", 1.0f);
		ProgressTracker.getInstance().addTask("cellGen2", 1.0f);
		ProgressTracker.getInstance().addTask("roomGen", 0.1f);
		ProgressTracker.getInstance().addTask("corridorGen", 3.0f);
		ProgressTracker.getInstance().addTask("worldGen", 1.0f);
		ProgressTracker.getInstance().addTask("featureGen1", 1.0f);
		ProgressTracker.getInstance().addTask("featureGen2", 1.0f);
		ProgressTracker.getInstance().addTask("featureGen3", 1.0f);
		ProgressTracker.getInstance().addTask("floorRenderer", 3.0f);
		ProgressTracker.getInstance().addTask("waypointsRenderer", 1.0f);
		ProgressTracker.getInstance().addTask("wallRenderer1", 1.0f);
		ProgressTracker.getInstance().addTask("wallRenderer2", 2.0f);
		ProgressTracker.getInstance().addTask("roomRenderer1", 2.0f);
		ProgressTracker.getInstance().addTask("trapRenderer1", 1.0f);
		ProgressTracker.getInstance().addTask("junkRenderer1", 1.0f);

		dungen = new DunGenMain();
		dungen.dunGenCompleteSignal.addOnce(dunGenCompleteHandler);
		dungen.initWithConfig(config);
		CR.getInstance().startCoroutine(dungen.generate, 0.0f);
		
	}
	
	private void dunGenCompleteHandler(params object[] args)
	{
		world = (WorldModel) args[0];
		dungen = null;

		GameObject gameWorld = GameObject.Find("Game World");
		worldRenderer = gameWorld.GetComponent<WorldRenderer>();
		worldRenderer.world = world;
		worldRenderer.level = level;
		worldRenderer.worldRenderCompleteSignal.addOnce(worldRenderCompleteHandler);
		level.world = world;
		// Any earlier world is cleared from the renderer before renderWorld is handed to CR.
		worldRenderer.clear();
		
		CR.getInstance().startCoroutine(worldRenderer.renderWorld, 0.0f);

	}
	
	private void worldRenderCompleteHandler(params object[] args)
	{
		ProgressTracker.getInstance().finishTracking();		
		// The world is dispatched before the fields are cleared, so afterwards the loader holds no
		// world or renderer.
		gameLoadingCompleteSignal.dispatch(world);
		worldRenderer = null;
		world = null;
	}
}
