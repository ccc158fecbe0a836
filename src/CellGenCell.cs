/*
 * Holds one integer rectangle plus the flags and separation velocity the generators attach to it.
 * center is cached, so positions must change through setPosition to keep it current.
 */
using UnityEngine;

public class CellGenCell {

    public Rect bounds = new Rect(0, 0, 0, 0);
    public Vector2 center = new Vector2(0, 0);
    public Vector2 velocity = new Vector2(0, 0);
    public bool isExit;
    public bool linked;
    public bool centerCell;

	/// <summary>
	/// Note the parameter order: height comes before width.
	/// </summary>
	public CellGenCell (int x, int y, int height, int width, DunGenConfig config) {
        bounds.Set(0, 0, width, height);
        setPosition(x, y);
	}

    public void setPosition(int x, int y) {
        bounds.x = x;
        bounds.y = y;
        refreshCenter();
    }

    private void refreshCenter() {
        center.Set(bounds.x + bounds.width*0.5f, bounds.y + bounds.height*0.5f);
    }

}
