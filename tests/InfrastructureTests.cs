/*
 * Tests shared helpers: Signal listener lists, CR delays in game time and real time, repeatable
 * ParkMiller sequences, fetched prefabs, loader progress text and MD5 digests. Before each test
 * the constructor gives a fresh GAME_DATA_DIR, resets Host, and calls destroy on the CR and
 * Prefabs singletons. xUnit makes a new instance for every test, so heard starts at 0 each time.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using pumpkin.display;
using pumpkin.text;
using Xunit;

public class InfrastructureTests {
	
	public InfrastructureTests() {
		System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", System.IO.Directory.CreateTempSubdirectory().FullName);
		Host.Reset();
		CR.destroy();
		Prefabs.destroy();
	}
	
	int heard;
	/// <summary>
	/// Delegates made from this method on the same instance compare equal, so Signal can tell that
	/// a repeated add or remove refers to the same listener.
	/// </summary>
	void hear(params object[] args) { heard++; }
	
	[Fact]
	public void SignalKeepsOneOfARepeatedAddAndAddOnceHearsOneDispatch() {
		Signal signal = new Signal();
		// The second addOnce is not stored again; the first dispatch calls the listener once and
		// removes it, so dispatch(true) reaches nobody and heard is 1.
		signal.addOnce(hear);
		signal.addOnce(hear);
		signal.dispatch();
		signal.dispatch(true);
		Assert.Equal(1, heard);
		
		signal.add(hear);
		signal.add(hear);
		signal.dispatch();
		Assert.Equal(2, heard);
		
		signal.remove(hear);
		signal.dispatch();
		Assert.Equal(2, heard);
	}
	
	[Fact]
	public void CRDelayCountsGameTimeUnlessRealTimeIsAsked() {
		bool scaledRan = false, realRan = false;
		IEnumerator scaled() { scaledRan = true; yield break; }
		IEnumerator real() { realRan = true; yield break; }
		
		Time.timeScale = 0;
		CR.getInstance().startCoroutine(scaled, 0.5f);
		CR.getInstance().startCoroutine(real, 0.5f, true);
		// With timeScale at 0, only the real-time delay of 0.5 s runs out within 1 s; game time
		// then needs 0.4 + 0.2 = 0.6 s at scale 1 to pass its 0.5 s delay.
		Host.Run(1f);
		Assert.True(realRan);
		Assert.False(scaledRan);
		
		Time.timeScale = 1;
		Host.Run(0.4f);
		Assert.False(scaledRan);
		Host.Run(0.2f);
		Assert.True(scaledRan);
	}
	
	[Fact]
	public void SameSeedGivesSameParkMillerSequenceInZeroToOne() {
		DunGenConfig config = new DunGenConfig();
		config.seed = "Winchlow";
		new DunGenMain().initWithConfig(config);
		float[] first = Enumerable.Range(0, 1000).Select(i => ParkMiller.n()).ToArray();
		new DunGenMain().initWithConfig(config);
		float[] second = Enumerable.Range(0, 1000).Select(i => ParkMiller.n()).ToArray();
		
		Assert.Equal(first, second);
		// 0.99999994f is the largest float below 1, so every value falls in [0, 1).
		Assert.All(first, v => Assert.InRange(v, 0f, 0.99999994f));
		Assert.True(first.Distinct().Count() > 900);
	}
	
	[Fact]
	public void FetchedPrefabIsFoundByThePrefabName() {
		GameObject spawner = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Mobs/all_spawner");
		Assert.Same(spawner, GameObject.Find("all_spawner"));
	}
	
	[Fact]
	public void DungeonLoaderShowsWeightedProgressUntilItStopsTracking() {
		TitleScreenDungeonLoader loader = new TitleScreenDungeonLoader(new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "DungeonLoaderAsset"));
		TextField label = loader.asset.getChildByName<TextField>("progressLabel");
		ProgressTracker tracker = ProgressTracker.getInstance();
		loader.startTrackingProgress();
		tracker.startTracking();
		tracker.addTask("a", 1f);
		tracker.addTask("b", 4f);
		// Weights 1 and 4 add up to 5; half of b counts as 2, giving 2/5 = 40%, and finishing a
		// makes it 3/5 = 60%.
		tracker.updateTask("b", 0.5f);
		Assert.Equal("40%", label.text);
		tracker.finishTask("a");
		Assert.Equal("60%", label.text);
		
		loader.stopTrackingProgress();
		// The loader has stopped tracking, so the label keeps 60%.
		tracker.finishTracking();
		Assert.Equal("60%", label.text);
	}
	
	[Fact]
	public void MD5SumIsTheLowerCaseHexDigest() {
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5.sum("abc"));
	}
}
