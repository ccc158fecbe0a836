/*
 * Shows a bar with a nine-slice frame and a nine-slice fill inset by FILL_MARGIN on each side.
 * setProgress sets the fill width to that fraction of the inner width.
 */
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;

public class ProgressBar {

	public MovieClip asset;

	private NineSliceMovieClip frame;
	private NineSliceMovieClip fill;

	private float targetWidth;
	private float targetHeight;

	private const float FILL_MARGIN = 7;

	public ProgressBar(MovieClip asset, float width = 206, float height = 29, float initial = 0, string fillSlicePrefix = "progressFill") {

		this.asset = asset;

		targetWidth = width;
		targetHeight = height;

		frame = new NineSliceMovieClip(asset.getChildByName<MovieClip>("frame"), "standardFrame");
		fill  = new NineSliceMovieClip(asset.getChildByName<MovieClip>("fill"), fillSlicePrefix);
		
		frame.setSize(width, height);
		// The 14 subtracted in setProgress is this 7-pixel margin taken on both sides.
		fill.asset.x = fill.asset.y = FILL_MARGIN;

		setProgress(initial);
	}

	public void setProgress(float percent, bool animate = false) {
		// Only the top is clamped to 1. The fill is hidden at exactly 0.
		percent = Mathf.Min(1, percent);

		fill.asset.visible = (percent != 0.0f);
		// Example: a width of 206 and 0.5 give a fill of (206 - 14) * 0.5 = 96 wide and 15 high.
		// An animated change takes 1 second with no delay.
		fill.setSize((targetWidth - 14) * percent,
					 targetHeight - 14,
			         animate,
			         0, 
			         animate ? 1 : 0
		);
	}
}
