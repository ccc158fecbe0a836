/*
 * Resizes a clip built from nine parts named prefix plus "1" to "9", laid out row by row from the
 * top left. The corners keep their size, while the edges and the centre stretch. Two empty ghost
 * clips act as the right edge (their x) and the bottom edge (their y). setSize places or tweens
 * the ghosts, and the ENTER_FRAME handler moves and scales every part from the ghosts. Because of
 * this, a tween of the ghosts animates the resize frame by frame.
 */
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;

public class NineSliceMovieClip {

	public MovieClip asset;

	private MovieClip topLeft;
	private MovieClip top;
	private MovieClip topRight;
	private MovieClip left;
	private MovieClip center;
	private MovieClip right;
	private MovieClip bottomLeft;
	private MovieClip bottom;
	private MovieClip bottomRight;

	public NineSliceMovieClip(MovieClip asset, string slicePrefix) {
		this.asset = asset;

		this.topLeft = asset.getChildByName<MovieClip>(slicePrefix + "1");
		this.top = asset.getChildByName<MovieClip>(slicePrefix + "2");
		this.topRight = asset.getChildByName<MovieClip>(slicePrefix + "3");
		this.left = asset.getChildByName<MovieClip>(slicePrefix + "4");
		this.center = asset.getChildByName<MovieClip>(slicePrefix + "5");
		this.right = asset.getChildByName<MovieClip>(slicePrefix + "6");
		this.bottomLeft = asset.getChildByName<MovieClip>(slicePrefix + "7");
		this.bottom = asset.getChildByName<MovieClip>(slicePrefix + "8");
		this.bottomRight = asset.getChildByName<MovieClip>(slicePrefix + "9");

		// The scales set each frame divide by these sizes, which are read once here. A part with
		// zero width or height would give a division by zero.
		this.originalTopWidth = this.top.width;
		this.originalLeftHeight = this.left.height;
		this.originalCenterWidth = this.center.width;
		this.originalCenterHeight = this.center.height;
		this.originalRightHeight = this.right.height;
		this.originalBottomWidth = this.bottom.width;

		// The ghosts come from field initializers, which run before this constructor body, so they
		// already exist here. They are added as children so that Tween can move them.
		this.asset.addChild(this.topRightGhost);
		this.asset.addChild(this.bottomLeftGhost);

		this.asset.addEventListener(CEvent.ENTER_FRAME, enterFrameHandler);
	}

	/// <summary>
	/// Parts after the first column are pulled 1 pixel left, and parts on the right edge 2 pixels,
	/// so neighbours overlap instead of meeting exactly. The same applies vertically.
	/// </summary>
	private const int OVERLAP_PIXELS = 1;

	private MovieClip topRightGhost = new MovieClip();
	private MovieClip bottomLeftGhost = new MovieClip();
	private float originalTopWidth;
	private float originalLeftHeight;
	private float originalCenterWidth;
	private float originalCenterHeight;
	private float originalRightHeight;
	private float originalBottomWidth;

	/// <summary>
	/// The x and y here are the top-left corner's size. The width and height are the stretched
	/// middle span.
	/// </summary>
	private Rect nineSliceRect;

	/// <summary>
	/// Example: corners 10 by 10 and a requested size of 100 by 40 give a rect of (10, 10, 80, 20)
	/// and ghost targets of x 90 and y 30. A size smaller than the two corners gives a negative
	/// span, and the scales below then come out negative.
	/// </summary>
	public void setSize(float width, float height, bool animate = false, float delay = 0, float duration = 0) {

		this.nineSliceRect = new Rect(
        	this.topLeft.width,
        	this.topLeft.height,
        	width - this.topLeft.width - this.topRight.width,
        	height - this.topLeft.height - this.bottomLeft.height
        );

        var destGhostX = this.nineSliceRect.x + this.nineSliceRect.width;
        var destGhostY = this.nineSliceRect.y + this.nineSliceRect.height;

        if (!animate) {
        	this.topRightGhost.x = destGhostX;
        	this.bottomLeftGhost.y = destGhostY;
        	// The handler ignores its event, so it is called directly with null to lay the parts
        	// out at once.
        	this.enterFrameHandler (null);
        	this.asset.clipRect = new Rect(0, 0, width, height);
        } else {
        	this.asset.clipRect = new Rect(0, 0, 0, 0);
        	// With animate, each ghost tweens from its current position after the delay. The
        	// per-frame handler then makes the parts follow.
        	Tween.to(topRightGhost, duration, new object[] { "delay", delay, "x", destGhostX });
        	Tween.to(bottomLeftGhost, duration, new object[] { "delay", delay, "y", destGhostY });
        }
	}

	private void enterFrameHandler(CEvent e) {
		this.top.x = this.nineSliceRect.x - OVERLAP_PIXELS;
		this.topRight.x = this.topRightGhost.x - OVERLAP_PIXELS * 2;
		this.left.y = this.nineSliceRect.y - OVERLAP_PIXELS;
		this.center.x = this.nineSliceRect.x - OVERLAP_PIXELS;
		this.center.y = this.nineSliceRect.y - OVERLAP_PIXELS;
		this.right.x = this.topRightGhost.x - OVERLAP_PIXELS * 2;
		this.right.y = this.nineSliceRect.y - OVERLAP_PIXELS;
		this.bottomLeft.y = this.bottomLeftGhost.y - OVERLAP_PIXELS * 2;
		this.bottom.x = this.nineSliceRect.x - OVERLAP_PIXELS;
		this.bottom.y = this.bottomLeftGhost.y - OVERLAP_PIXELS * 2;
		this.bottomRight.x = this.topRightGhost.x - OVERLAP_PIXELS * 2;
		this.bottomRight.y = this.bottomLeftGhost.y - OVERLAP_PIXELS * 2;

		// Each stretch span is the ghost position minus the corner size. In the example above, (90
		// - 10) / originalTopWidth of 8 gives scaleX 10.
		this.top.scaleX = (this.topRightGhost.x - this.nineSliceRect.x) / this.originalTopWidth;;
		this.left.scaleY = (this.bottomLeftGhost.y - this.nineSliceRect.y) / this.originalLeftHeight;
		this.center.scaleX = (this.topRightGhost.x - this.nineSliceRect.x) / this.originalCenterWidth;
		this.center.scaleY = (this.bottomLeftGhost.y - this.nineSliceRect.y) / this.originalCenterHeight;
		this.right.scaleY = (this.bottomLeftGhost.y - this.nineSliceRect.y) / this.originalRightHeight;
		this.bottom.scaleX = (this.topRightGhost.x - this.nineSliceRect.x) / this.originalBottomWidth;
	}
}
