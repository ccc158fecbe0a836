/*
 * Shows frames per second averaged over roughly half-second windows, writing the rounded
 * frames-to-time ratio and then resetting both counters.
 */
using pumpkin.display;
using pumpkin.text;
using UnityEngine;

public class FPSCounter : MonoBehaviour 
{
	const float UPDATE_INTERVAL = 0.5f;
	
	public MovieClip asset;
	
	private TextField fpsTextField;
	
	private float accumulatedFrames;
	private float accumulatedTime;
	
	// Use this for initialization
	void Start () 
	{
		fpsTextField = asset.getChildByName<TextField>("valueCopy");
	}
	
	// Update is called once per frame
	void Update () 
	{
		accumulatedTime += Time.deltaTime;
		accumulatedFrames++;
		if (accumulatedTime >= UPDATE_INTERVAL)
		{
			// 31 frames over 0.52 s gives 59.6, shown as 60.
			int fps = Mathf.RoundToInt(accumulatedFrames / accumulatedTime);
			fpsTextField.text = fps + "";
			accumulatedFrames = 0;
			accumulatedTime = 0;
		}
	}
}
